/*
 * Static hooks that ask menu items to shake. Listeners assign or combine delegates, and each Shake
 * method calls its delegate only when one is set.
 */
using UnityEngine;

public class EventManager {
	public delegate void OnMenuShopShakeDelegate();
	public static OnMenuShopShakeDelegate onMenuShopShake = null;

	public delegate void OnMenuProcShakeDelegate();
	public static OnMenuProcShakeDelegate onMenuProcShake = null;

	public delegate void OnMenuGoldShakeDelegate();
	public static OnMenuGoldShakeDelegate onMenuGoldShake = null;

	public static void ShakeMenuShop() {
		if (onMenuShopShake != null) {
			onMenuShopShake();
		}
	}

	public static void ShakeMenuProc() {
		if (onMenuProcShake != null) {
			onMenuProcShake();
		}
	}

	public static void ShakeMenuGold() {
		if (onMenuGoldShake != null) {
			onMenuGoldShake();
		}
	}
}
