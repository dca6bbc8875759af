using UnityEngine;

/// <summary>
/// An image of the UI, drawn by its object's renderer.
/// </summary>
public class UIImage : MonoBehaviour
{
}
