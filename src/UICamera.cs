using UnityEngine;

/// <summary>
/// The camera that draws a UI panel.
/// </summary>
public class UICamera : MonoBehaviour
{
}
