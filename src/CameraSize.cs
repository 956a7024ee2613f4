/*
 * Fixes the orthographic view's width at Awake.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour 
{
	void Awake () 
	{
		//1280
		float ts = 8.88905f; //640 --> 4f
		// Half-width stays 8.88905; 1280x720 gives 5.0.
		float size = ts / Screen.width * Screen.height;

		Camera.main.orthographicSize = size;
		Camera _cam = gameObject.transform.GetComponent<Camera>();
		if (_cam)
		{
			_cam.orthographicSize = size;
		}
	}


}
