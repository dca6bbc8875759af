/*
 * Extension methods that move a GameObject or Transform onto one of nine screen anchor points,
 * optionally inset by a pixel offset and projected through a chosen camera. Each overload forwards
 * to DoScreenPlacement, using Camera.main when no camera is given and a zero offset when none is
 * given. The target keeps its depth in front of the camera, so only its on-screen spot changes.
 */
using UnityEngine;

public static class ScreenPlacementExtension
{
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	/// <summary>
	/// For a Transform, target.transform is the target itself.
	/// </summary>
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 offset = Vector3.zero;
		// This is the depth ScreenToWorldPoint uses: a camera at z -10 and a target at z 0 give
		// 10.
		float zDistance = -renderingCamera.transform.position.z + target.position.z;
		switch (position)
		{
		case ScreenPosition.UpperLeft:
			// Offsets point inward: x from the left edge, y down from the top. On an 800×600
			// screen, (20,10) gives the screen point (20,590).
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.UpperMiddle:
			// Screen.width / 2 is integer division, so a width of 801 gives 400; a positive x then
			// moves right of centre.
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.UpperRight:
			// On a right anchor x is subtracted: 800 wide with x 20 gives 780.
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.Left:
			// On middle rows y is subtracted from half the height, so a positive y moves the point
			// down.
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.Middle:
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.Right:
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.LowerLeft:
			// On lower rows y counts up from the bottom edge.
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.LowerMiddle:
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
			break;
		case ScreenPosition.LowerRight:
			offset = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
			break;
		}
		// The position is replaced outright. A ScreenPosition value outside these nine cases
		// leaves offset at zero and moves the target to the world origin.
		target.transform.position = offset;
	}
}
