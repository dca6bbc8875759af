/// <summary>
/// A UI event: eventId is "click", param an object[] whose first item is the control's name.
/// </summary>
public class UIEvent
{
	public string eventId;
	public object param;
	
	public UIEvent(string p_eventId, object p_param)
	{
		eventId = p_eventId;
		param = p_param;
	}
}
