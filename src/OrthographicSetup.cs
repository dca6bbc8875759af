using UnityEngine;

//This script will automatically set your camera to be the correct size so that you don't have to make any editor adjustments to work with the ScreenPlacement, and it will only work with orthographic...BE AWARE!

public class OrthographicSetup : MonoBehaviour
{
	void Awake()
	{
		Debug.LogWarning("Camera set to orthographic and it's size adjusted to closer match pixel usage (FYI this is NOT neccesary for using ScreenPlacement, you can even use a perspective camera).");
		// With size set to half the screen height, one world unit matches one pixel on screen.
		camera.orthographic = true;
		// Integer division, so an odd height loses half a pixel, e.g. 1081 gives 540.
		camera.orthographicSize = Screen.height / 2;
	}
}
