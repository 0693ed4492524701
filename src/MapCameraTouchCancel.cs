/*
 * Pauses map camera input while this object is enabled and resumes it when disabled.
 */
using UnityEngine;

public class MapCameraTouchCancel : MonoBehaviour
{
	private void OnEnable() 
	{
		MapCamera.IsTouch = false;
	}

	private void OnDisable() 
	{
		MapCamera.IsTouch = true;
	}
}
