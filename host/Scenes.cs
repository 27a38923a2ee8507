// The scene table: what Unity's scene files would hold. Each scene is a root named after it with
// its controller, a button ("Button X", relaying its click to the handler OnXTap / OnXClick) for each
// handler without arguments, and the named objects that the code looks up.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scenes
{
	public const string First = "Main";
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// The objects of the first scene, in wake order: GameManager first, as it wipes PlayerPrefs
	// for a player who has not played the tutorial before anything reads them.
	static readonly Type[] FirstScene =
	{
		typeof(GameManager), typeof(SceneManager), typeof(SoundManager), typeof(GemStoreLoader), typeof(ShopSendScore),
		typeof(MapManager), typeof(ProcManager), typeof(ShopManager), typeof(ShopOrderManager), typeof(ShopOrderSpecialManager), typeof(TweetManager),
		typeof(SpecialTelescopeManager), typeof(MemberManager), typeof(SchemeManager), typeof(RankingManager), typeof(AdManager),
		typeof(SSTutorialManager), typeof(NCMBEventHandler),
	};

	static readonly Dictionary<string, Type> Controllers = new Dictionary<string, Type>
	{
		["Map"] = typeof(MapSceneController), ["Share"] = typeof(PopupShareController), ["NoteAchi"] = typeof(NoteAchiMenuController),
	};

	// Objects of a scene beyond its controller and handler buttons.
	static readonly Dictionary<string, Action<GameObject>> Extras = new Dictionary<string, Action<GameObject>>
	{
		["Menu"] = root => Tabs(root, "Map", "Shop", "Proc", "Store", "Note"),
		["Note"] = root =>
		{
			Tabs(root, "NoteMat", "NoteFood", "NoteProc", "NoteCar", "NoteLog", "NoteAchi");
			Set(root.GetComponent<NoteController>(), "m_New", Array.ConvertAll(new int[6], i => Child(root, "New")));
		},
		["Proc"] = root =>
		{
			var pages = Child(root, "m_PageManager").AddComponent<PageManager>();
			Set(root.GetComponent<ProcController>(), "m_PageManager", pages);
			Set(pages, "pagePrefab", Child(root, "Page").AddComponent<ProcPage>().gameObject);
			Set(root.GetComponent<ProcController>(), "m_FoodContainer", Child(root, "Container Food").AddComponent<UIGridSmart>());
		},
		["Map"] = root => Child(root, "Bag Animation"),
		["Shop"] = root =>
		{
			var shop = root.GetComponent<ShopController>();
			var table = Child(root, "m_ShopTable").AddComponent<ShopTable>();
			Set(shop, "m_ShopTable", table);
			// Customers come in at point 0, stop at their slot (points 1 and 2 follow the car) and leave at point 3;
			// coins rise from coin point 0 over 1 or 2 and fall between 3 and 4.
			Set(table, "m_Points", Points(root, "Point", -300, 0, -100, 0, 100, 0, 300, 0));
			Set(table, "m_CoinPoints", Points(root, "Coin Point", 0, 50, -60, 120, 60, 120, -90, -40, 90, -40));
			var purchase = Child(root, "m_PurchaseScript").AddComponent<PurchaseScript>();
			Set(purchase, "m_Table", table);
			Set(shop, "m_PurchaseScript", purchase);
			Set(shop, "btnInstantSell", root.transform.FindChild("Button Instant").gameObject);
			// The ad order and the business man's tap notice, with their pictures.
			GameObject ad = Sprite(root, "adOrder", "img-ad-order").gameObject;
			ad.AddComponent<BoxCollider>();
			UIButtonMessage message = ad.AddComponent<UIButtonMessage>();
			message.target = ad;
			message.functionName = "OnTap";
			var adOrder = ad.AddComponent<ShopAdOrder>();
			Set(adOrder, "m_Sprite", ad.GetComponent<UISprite>());
			Set(shop, "adOrder", adOrder);
			Set(shop, "tapNotify", Sprite(root, "tapNotify", "img-tap-notify").gameObject);
		},
	};

	static UISprite Sprite(GameObject parent, string name, string sprite)
	{
		UISprite s = Child(parent, name).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static Transform[] Points(GameObject root, string name, params float[] xy)
	{
		var points = new Transform[xy.Length / 2];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Child(root, name + " " + i).transform;
			points[i].localPosition = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
		}
		return points;
	}

	// The menu tabs, named "Tab <scene>", under the controller's m_TabMenu.
	static void Tabs(GameObject root, params string[] scenes)
	{
		var tabs = Child(root, "Tabs").AddComponent<SSTabController>();
		foreach (string name in scenes)
		{
			GameObject tab = Child(tabs.gameObject, "Tab " + name);
			tab.AddComponent<BoxCollider>();
			tab.AddComponent<MenuTab>();
		}
		Set(root.GetComponent<SSController>(), "m_TabMenu", tabs);
	}

	public static void Register()
	{
		SceneTable.onPlaceholderComponent = Relay;
		SceneTable.Register(First, root =>
		{
			foreach (Type type in FirstScene) Child(root, type.Name).AddComponent(type);
		});
		foreach (FieldInfo f in typeof(SceneName).GetFields())
		{
			string name = (string)f.GetValue(null);
			if (!Controllers.TryGetValue(name, out Type type)) type = typeof(SSController).Assembly.GetType(name + "Controller");
			if (type != null) SceneTable.Register(name, root => Build(root, type));
		}
	}

	static void Build(GameObject root, Type controller)
	{
		root.AddComponent(controller);
		for (Type t = controller; t != typeof(SSController); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Declared))
			{
				Match handler = Regex.Match(m.Name, "^On(.+)(Tap|Click)$");
				if (!handler.Success || m.GetParameters().Length > 0) continue;
				string x = handler.Groups[1].Value;
				GameObject button = Child(root, "Button " + x);
				button.AddComponent<BoxCollider>();
				UIButtonMessage message = button.AddComponent<UIButtonMessage>();
				message.target = root;
				message.functionName = m.Name;
				// The controller's own field for that button, if it has one (m_ButtonNext, btnNormal).
				foreach (string field in new[] { "m_Button" + x, "btn" + x, char.ToLower(x[0]) + x.Substring(1) }) Set(root.GetComponent(controller), field, button, typeof(GameObject));
			}
		if (Extras.TryGetValue(root.name, out Action<GameObject> extra)) extra(root);
	}

	// A prefab item answers taps as its prefab file sets it up: a component with a click handler
	// (OnTap, On...Tap, On...Click, OnCustomerTouch) gets a collider and a relay of the click to it.
	static void Relay(Component c)
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Declared))
				if (m.Name != "OnClick" && m.GetParameters().Length == 0 && Regex.IsMatch(m.Name, "^On\\w*(Tap|Click)$|^OnCustomerTouch$"))
				{
					BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
					c.gameObject.AddComponent<UIButtonMessage>().functionName = m.Name;
					// The collider the component switches on and off is this one (a customer's _collider, the coin's m_Container).
					foreach (FieldInfo f in c.GetType().GetFields(Declared))
						if (f.FieldType == typeof(BoxCollider) || c is ShopCoin && f.Name == "m_Container")
						{
							if (f.GetValue(c) is Component old) UnityEngine.Object.Destroy(old.gameObject);
							f.SetValue(c, f.FieldType == typeof(Transform) ? c.transform : box);
						}
					return;
				}
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static void Set(object target, string field, object value, Type type = null)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, Declared);
			if (f != null && (type == null || f.FieldType == type)) { f.SetValue(target, value); return; }
		}
	}
}
