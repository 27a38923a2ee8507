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
		["Setting"] = root =>
		{
			var setting = root.GetComponent<SettingController>();
			GameObject term = Child(root, "m_TermWindow");
			Set(setting, "m_TermWindow", term);
			root.transform.FindChild("Button TermClose").parent = term.transform;
			// The switches under their platform's holder; Awake hides the iOS ones.
			foreach (string os in new[] { "IOS", "Android" })
			{
				GameObject switchers = Child(root, "switchers" + os);
				Set(setting, "switchers" + os, switchers);
				foreach (string name in os == "IOS" ? new[] { "SE", "BGM", "Push" } : new[] { "SE_Android", "BGM_Android", "Push_Android", "Fb_Android", "Tw_Android" })
				{
					UISwitcher switcher = Child(switchers, "m_Switch" + name).AddComponent<UISwitcher>();
					Set(switcher, "m_SpriteNameOn", "switch-on");
					Set(switcher, "m_SpriteNameOff", "switch-off");
					Set(setting, "m_Switch" + name, switcher);
				}
			}
		},
		["Help"] = root =>
		{
			var pages = Child(root, "m_PageManager").AddComponent<PageManager>();
			Set(root.GetComponent<HelpController>(), "m_PageManager", pages);
			HelpPage page = Prefab<HelpPage>(root, "HelpPage");
			Set(page, "m_Textures", Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => Resources.Load<Texture2D>("img-help-" + i)));
			Set(pages, "pagePrefab", page.gameObject);
			foreach (string x in new[] { "Next", "Prev" })
			{
				GameObject button = Child(root, "Button " + x);
				button.AddComponent<BoxCollider>();
				UIButtonMessage message = button.AddComponent<UIButtonMessage>();
				message.target = pages.gameObject;
				message.functionName = "On" + x + "ButtonClick";
			}
		},
		["GemStore"] = root =>
		{
			BillingList list = Child(root, "m_List").AddComponent<GemStoreList>();
			Set(root.GetComponent<GemStoreController>(), "m_List", list);
			Set(list, "m_PrefabItem", Prefab<GemStoreItem>(root, "GemStoreItem").gameObject);
		},
	};

	// A prefab carrying a subclass that a placeholder (which adds the type its caller asks for) would
	// miss: it lies under an inactive holder, so that only its copies show, and its click handler
	// answers taps as a placeholder's does.
	static T Prefab<T>(GameObject root, string name) where T : Component
	{
		GameObject holder = Child(root, name + " prefab");
		holder.SetActive(false);
		T prefab = Child(holder, name).AddComponent<T>();
		Relay(prefab);
		UIButtonMessage message = prefab.GetComponent<UIButtonMessage>();
		if (message != null) message.target = prefab.gameObject;
		return prefab;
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
					c.gameObject.AddComponent<BoxCollider>();
					c.gameObject.AddComponent<UIButtonMessage>().functionName = m.Name;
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
