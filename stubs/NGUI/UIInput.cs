// Stand-in for NGUI (UI toolkit, 3.x): input types. Clicks, presses and drags reach GameObjects as OnClick/OnPress/OnDrag messages (sent by the host).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		isEnabled = shouldBeEnabled;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	private void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
