using UnityEngine;

/// <summary>
/// A tap on the button raises a click event named after it, only while the button is enabled.
/// </summary>
public class UIButton : UIControl
{
	public Texture normalState;
	
	public Texture Display
	{
		get { return renderer.material.mainTexture; }
		set { renderer.material.mainTexture = value; }
	}
	
	void OnMouseUpAsButton()
	{
		if(enabled)
		{
			UIManager.GetInstance().RaiseEvent(new UIEvent("click", new object[] { name }));
		}
	}
}
