/// <summary>
/// Tutorial step that advances when "ShopSlot1" is pressed down.
/// </summary>
public class WaitShopSlot : WaitState
{
	protected override string ObjectName()
	{
		return "ShopSlot1";
	}

	protected override void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			NextState();
		}
	}
}
