/*
 * Draws a two-point line whose texture scrolls along it every frame, with its tiling set from the
 * line's length and direction.
 */
using UnityEngine;

public class DashLine : MonoBehaviour
{
	private Material lineRenderMat;   //寻找材质球对象
	private LineRenderer _lineRender;
	private float _curretnSpd;
	public float scrollSpeed = 2.0f;    //滚动速度
	private string _mainTex = "_MainTex";
	public float scaleSize = 5;
	public Color startColor = new Color(1, 1, 1, 1);
	public Color transparentColor = new Color(1, 1, 1, 0);



	void Awake()
	{
		_lineRender = GetComponent<LineRenderer>();
		lineRenderMat = _lineRender.material;
	}

	void Update()
	{
		if (lineRenderMat != null)
		{
			_curretnSpd = scrollSpeed;
			// The offset grows with Time.time, so the dashes move at scrollSpeed texture units per
			// second in the negative U direction.
			Vector2 offset = new Vector2(-Time.time * _curretnSpd, 0);
			lineRenderMat.SetTextureOffset(_mainTex, offset);     //设置纹理滚动,实质修改材质球属性,使其滚动。
		}
	}

	public void setPos(Vector3 p1, Vector3 p2)
	{
		_lineRender.SetPosition(0, p1);
		_lineRender.SetPosition(1, p2);
		_lineRender.SetColors(startColor, transparentColor);
		float dis = Vector3.Distance(p1, p2);

		// The angles to forward and back add up to 180, so minAngle lies between 0 and 90 and d
		// between 0 and 1. A line along z gets d 0 and one along x gets d 1. With length 4 and
		// scaleSize 5, the tiling is 10 along z and 20 along x.
		float angle1 = Vector3.Angle(p2 - p1, Vector3.forward);
		float angle2 = Vector3.Angle(p2 - p1, Vector3.back);
		float minAngle = Mathf.Min(Mathf.Abs(angle1), Mathf.Abs(angle2));
		float d = minAngle / 90f;
		lineRenderMat.mainTextureScale = new Vector2(dis * scaleSize * 0.5f * (1 + d), 1);
	}

	// The material copy made in Awake belongs to this line alone.
	void OnDestroy()
	{
		Destroy(lineRenderMat);
	}
}
