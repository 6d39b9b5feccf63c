using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list: setting dataProvider makes one row (a copy of the itemRender template) per
/// item under the list, in order; null clears the rows.
/// </summary>
public class SimpleVList : MonoBehaviour
{
	/// <summary>
	/// The row template, holding the row's ARender; kept hidden.
	/// </summary>
	public GameObject itemRender;

	private List<ARender> _renders = new List<ARender>();

	void Awake()
	{
		itemRender.SetActive(false);
	}

	public List<object> dataProvider
	{
		set
		{
			_renders.ForEach(p => Destroy(p.gameObject));
			_renders.Clear();
			if (value == null)
			{
				return;
			}
			for (int i = 0; i < value.Count; i++)
			{
				GameObject go = Instantiate(itemRender);
				go.transform.SetParent(transform, false);
				go.SetActive(true);
				ARender render = go.GetComponent<ARender>();
				render.renderOrder = i;
				render.data = value[i];
				_renders.Add(render);
			}
		}
	}

	/// <summary>
	/// The tapped row is selected and every other row deselected.
	/// </summary>
	public void select(ARender render)
	{
		_renders.ForEach(p =>
		{
			if (p == render)
			{
				p.onSelect();
			}
			else
			{
				p.onDisSelect();
			}
		});
	}
}
