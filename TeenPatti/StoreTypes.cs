//the two stores of StoreUI
public enum STORE_TYPE
{
	CHIPS,
	DIAMOND
}

//events StoreUI hands on to its main thread
public enum StoreUi_Event_Type
{
	/// <summary>
	/// The only event type; StoreUI.Update ignores any other value.
	/// </summary>
	PAY_BY_MOBILE
}
