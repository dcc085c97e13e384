/// <summary>
/// A store event queued to be handled on the main thread (StoreUI.Update).
/// </summary>
public class StoreUIProcessEvent
{
	public StoreUi_Event_Type Type { get; private set; }
	public object Value { get; private set; }

	/// <summary>
	/// The value is kept as given; PAY_BY_MOBILE is queued with null.
	/// </summary>
	public StoreUIProcessEvent(StoreUi_Event_Type type, object value)
	{
		Type = type;
		Value = value;
	}
}
