/*
 * Fakes a ground shadow by placing a prefab on the y = 0 plane under the object every LateUpdate.
 * The component removes itself when dynamic shadows are on. In dot mode the shadow shrinks and
 * fades with height; in capsule mode it stretches and turns along the object's tilt. The shadow
 * instance follows the component's enabled state and is destroyed with it.
 */
using UnityEngine;

public class SimpleShadow : MonoBehaviour 
{
	public GameObject shadowPrefab;
	private GameObject _shadow;
	private Material _shadowMat;
	private Plane _plane;
	private Ray _ray = new Ray();
	public float maxHeight = 20;
	public bool isCapsule;
	private float _tall;
	public bool needUpdateRotation;

	void Start () 
	{
		if(GameConfig.useDynamicShadow)
		{
			// Removes only this component; the object itself is kept. Disabled first, so no
			// LateUpdate runs before the destroy takes effect.
			enabled = false;
			Destroy(this);
			return;
		}
		// The shadow is a separate root object, not a child, so its position and rotation are set
		// in world terms every frame.
		_shadow = Instantiate(shadowPrefab);
		_shadowMat = _shadow.GetComponentInChildren<MeshRenderer>().material;
		_plane = new Plane(Vector3.up, Vector3.zero);
		_tall = 1.45f;
		// Places the shadow once at startup so it does not show at the prefab's default position
		// for the first frame.
		LateUpdate();
	}
	
	void  LateUpdate()
	{
		if(isCapsule)
		{
			setCapsuleShadow();
		}
		else
		{
			setDotShadow();
		}
	}
	void OnEnable()
	{
		if(_shadow != null)
			_shadow.SetActive(true);
	}
	void OnDisable()
	{
		if(_shadow != null)
			_shadow.SetActive(false);
	}
	public bool shadowEnable
	{
		set
		{
			if(_shadow != null)
			{
				_shadow.SetActive(value);
			}
		}
	}
	void setDotShadow()
	{
		float d;
		_ray.origin = transform.position;
		_ray.direction = Vector3.down;
		// The return value is ignored. Unity still sets d to the signed distance along the ray, so
		// the point stays on the plane even when the object is below it.
		_plane.Raycast(_ray,out d);
		Vector3 point = _ray.GetPoint(d);
		_shadow.transform.position = point + new Vector3(0,0.01f,0);
		
		float distance = Mathf.Abs(_shadow.transform.position.y - transform.position.y);
		// At ground level p is 1 and the shadow has full size and alpha. At a height of 10 with
		// the default maxHeight of 20, p is 0.5, giving scale and alpha of 0.75. Heights above
		// maxHeight make p negative, and nothing clamps it from below.
		float p = (maxHeight-distance)/maxHeight;
		if(p > 1)
			p = 1;
		_shadow.transform.localScale = (p*0.5f+0.5f) * Vector3.one;
		_shadowMat.color = new Color(1,1,1, p*0.5f+0.5f);
		if(needUpdateRotation)
		{
			Vector3 r1 = transform.rotation.eulerAngles;
			Vector3 r2 = _shadow.transform.localRotation.eulerAngles;
			r2.y = r1.y;
			_shadow.transform.localRotation = Quaternion.Euler(r2);
			// Scales the shadow by the object's own x scale so it matches the object's size.
			_shadow.transform.localScale *= transform.localScale.x;
		}
	}

	void setCapsuleShadow()
	{
		float d;
		_ray.origin = transform.position;
		_ray.direction = Vector3.down;
		_plane.Raycast(_ray,out d);
		Vector3 point = _ray.GetPoint(d);
		_shadow.transform.position = point + new Vector3(0,0.01f,0);
		// Projects the object's up axis onto the ground. An upright object gives zero, and one
		// lying flat gives length 1, which stretches the x scale from 1.2 up to 2.4 and shifts the
		// shadow toward the lean.
		Vector3 tilt = Vector3.ProjectOnPlane(transform.up, _plane.normal);
		_shadow.transform.position += tilt;
		_shadow.transform.localScale = new Vector3((1+tilt.magnitude)*1.2f,1,1);
		// Rotation is only updated above a tilt length of 0.1, because LookRotation has no useful
		// direction for a near-zero vector.
		if(tilt.sqrMagnitude > 0.01f)
			_shadow.transform.rotation = Quaternion.LookRotation(tilt)*Quaternion.Euler(new Vector3(0,90,0));
	}
	void OnDestroy()
	{
		if(_shadow != null)
			GameObject.Destroy(_shadow);
		_shadow = null;
	}
}
