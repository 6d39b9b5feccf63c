/*
 * Moves this orthographic camera toward a target camera's position, rotation and size. startLerp
 * sets the target and disables it, and Update then pulls this camera toward it every frame.
 */
using UnityEngine;

public class TopCam : MonoBehaviour 
{
	public Camera _targetCam;
	private float _duration=5.0f;
	private float _startTime;
	private float _startSize;
	private Quaternion _startQuaternion;

	private Vector3 _startPos;

	public void startLerp(Camera t)
	{
		_targetCam = t;
		_targetCam.enabled = false;
		_startTime = Time.time;
		_startSize = GetComponent<Camera>().orthographicSize;
		_startPos = this.transform.position;
		_startQuaternion = this.transform.rotation;
	}

    void Update()
    {
		// Start values are reread every frame, so each Lerp covers a fraction of the remaining
		// gap. At deltaTime 0.02, position and rotation close 4% and size 2%, which slows the
		// approach as the camera nears the target.
		_startSize = GetComponent<Camera>().orthographicSize;
		_startPos = this.transform.position;
		_startQuaternion = this.transform.rotation;
		this.transform.position = Vector3.Lerp(_startPos, _targetCam.transform.position, Time.deltaTime*2f);
		GetComponent<Camera>().orthographicSize= Mathf.Lerp ( _startSize, _targetCam.orthographicSize, Time.deltaTime);
		this.transform.rotation= Quaternion.Lerp(_startQuaternion, _targetCam.transform.rotation, Time.deltaTime*2f);
			
    }
}
