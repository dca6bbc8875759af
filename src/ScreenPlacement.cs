using UnityEngine;

public class ScreenPlacement : MonoBehaviour
{
	public ScreenPosition position;//Select position to gameobject from list of predetermined positions.
	public Vector2 pixelOffset;//Adjust position with pixel offsets.

	/// <summary>
	/// Placement is redone every frame, so it follows changes in screen size and camera.
	/// </summary>
	void Update ()
	{
		transform.ScreenPlacement(position, pixelOffset);
	}
}
