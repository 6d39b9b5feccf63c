using UnityEngine;

/// <summary>
/// Base of every list row. Setting data redraws the row (through onSetData); renderOrder is the
/// zero-based position the list gave it. A row works without data too (PackView's rows).
/// </summary>
public class ARender : MonoBehaviour
{
	public int renderOrder;

	private object _data;

	public object data
	{
		get { return _data; }
		set
		{
			_data = value;
			onSetData();
		}
	}

	protected virtual void onSetData()
	{
		refreshView();
	}

	protected virtual void refreshView()
	{
	}

	/// <summary>
	/// A tap selects this row in its list: it gets onSelect, the other rows onDisSelect.
	/// </summary>
	public virtual void onClickRender()
	{
		SimpleVList list = GetComponentInParent<SimpleVList>();
		if (list != null)
		{
			list.select(this);
		}
	}

	public virtual void onSelect()
	{
	}

	public virtual void onDisSelect()
	{
	}
}
