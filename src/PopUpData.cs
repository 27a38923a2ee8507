/// <summary>
/// Popup data with what the scene manager does when the popup is already open:
/// IsAdding hands the new data to the open popup's OnSetAdding; otherwise (IsQueue) the popup
/// opens again after it closes, which the manager does for every popup asked for while open.
/// The controller receives this object itself and reads its payload from Data.
/// </summary>
public class PopUpData
{
	public object Data { get; private set; }
	public bool IsAdding { get; private set; }
	public bool IsQueue { get; private set; }

	public PopUpData(object data, bool isAdding, bool isQueue)
	{
		Data = data;
		IsAdding = isAdding;
		IsQueue = isQueue;
	}
}
