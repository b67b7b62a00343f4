/*
 * Publishes the attached camera statically and sizes it at one world unit per screen pixel.
 */
using UnityEngine;

public class UICamera : MonoBehaviour 
{
	private static Camera s_instance;
	
	public static Camera Instance
	{
		get{ return s_instance; }
	}
	
	void Awake()
	{
		s_instance = camera;
		camera.orthographicSize = Screen.height * 0.50f;
	}
}
