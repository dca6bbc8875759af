using UnityEngine;

/// <summary>
/// A control registers in Start, after any rename that follows Instantiate, under "GROUP/NAME"
/// where GROUP is its nearest UIGroup ancestor, and leaves when destroyed.
/// </summary>
public class UIControl : MonoBehaviour
{
	public bool isChecked;
	
	private string m_key;
	
	void Start()
	{
		m_key = name;
		for(Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			if(parent.GetComponent<UIGroup>() != null)
			{
				m_key = parent.name + "/" + name;
				break;
			}
		}
		UIManager.GetInstance().controls[m_key] = this;
	}
	
	void OnDestroy()
	{
		UIControl control;
		if(m_key != null && UIManager.GetInstance().controls.TryGetValue(m_key, out control) && control == this)
		{
			UIManager.GetInstance().controls.Remove(m_key);
		}
	}
}
