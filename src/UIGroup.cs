using UnityEngine;

/// <summary>
/// A group of controls; it is live from Start until it is destroyed.
/// </summary>
public class UIGroup : MonoBehaviour
{
	void Start()
	{
		UIManager.GetInstance().groups.Add(this);
	}
	
	void OnDestroy()
	{
		UIManager.GetInstance().groups.Remove(this);
	}
}
