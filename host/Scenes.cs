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
		// The time managers come with the scene the Start tap loads (each moves itself under GameManager),
		// so that their first catch-up runs with the Shop or the Map open to show what it made.
		["Res"] = root =>
		{
			foreach (Type type in new[] { typeof(MapManager), typeof(ProcManager), typeof(ShopManager), typeof(ShopOrderManager), typeof(ShopOrderSpecialManager), typeof(TweetManager) })
				Child(root, type.Name).AddComponent(type);
		},
		["Menu"] = root =>
		{
			Tabs(root, "Map", "Shop", "Proc", "Store", "Note");
			Set(root.GetComponent<MenuController>(), "m_NoteNew", Badge(root, "Note New"));
		},
		["Note"] = root =>
		{
			Tabs(root, "NoteMat", "NoteFood", "NoteProc", "NoteCar", "NoteLog", "NoteAchi");
			Set(root.GetComponent<NoteController>(), "m_New", Array.ConvertAll(new[] { "Mat", "Food", "Proc", "Car", "Log", "Achi" }, tab => Badge(root, "New " + tab)));
		},
		["NoteMat"] = root => Pager(root, "m_PageManager", typeof(PageManager), typeof(NoteMatPage), typeof(NoteMat)),
		["NoteFood"] = root => Pager(root, "m_PageManager", typeof(PageManager), typeof(NoteFoodPage), typeof(NoteFood)),
		["NoteProc"] = root => Pager(root, "m_PageManager", typeof(PageManager), typeof(NoteProcPage), typeof(NoteProc)),
		["NoteCar"] = root => Pager(root, "m_PageManager", typeof(PageManager), typeof(NoteCarPage), typeof(NoteCar)),
		// The three buttons in one group, and a group for each section they open.
		["NoteAchi"] = root =>
		{
			var menu = root.GetComponent<NoteAchiMenuController>();
			GameObject buttons = Child(root, "Buttons");
			foreach (string x in new[] { "Souvenir", "Treasure", "Achievement" }) root.transform.FindChild("Button " + x).parent = buttons.transform;
			Set(menu, "objButtonGroup", buttons);
			Set(menu, "objAchievementGroup", Child(root, "Achievements").AddComponent<NoteAchiController>().gameObject);
			Set(menu, "objSouvenirGroup", Pager(Child(root, "Souvenirs").AddComponent<SouvenirNekoController>().gameObject, "pageManager", typeof(PageIndexManager), typeof(SouvenirPage)));
			Set(menu, "objOtakaraGroup", Pager(Child(root, "Treasures").AddComponent<CollectionOtakaraController>().gameObject, "pageManager", typeof(PageIndexManager), typeof(OtakaraPage)));
		},
		["Proc"] = root =>
		{
			var pages = Child(root, "m_PageManager").AddComponent<PageManager>();
			Set(root.GetComponent<ProcController>(), "m_PageManager", pages);
			Set(pages, "pagePrefab", Child(root, "Page").AddComponent<ProcPage>().gameObject);
			Set(root.GetComponent<ProcController>(), "m_FoodContainer", Child(root, "Container Food").AddComponent<UIGridSmart>());
			// Shown by the controller while a processor's ProcMake is open.
			root.transform.FindChild("Button Make").gameObject.SetActive(false);
		},
		["ProcMake"] = root =>
		{
			var make = root.GetComponent<ProcMakeController>();
			var slots = Child(root, "m_FoodList").AddComponent<ProcMakeFoodList>();
			Set(make, "m_FoodList", slots);
			Set(make, "m_InstantButton", root.transform.FindChild("Button Instant").gameObject);
			Set(slots, "m_ButtonPlus", root.transform.FindChild("Button Plus").gameObject);
		},
		["Map"] = root =>
		{
			var map = root.GetComponent<MapSceneController>();
			Set(map, "m_MatContainer", Child(root, "Bag Animation").transform);
			Set(map, "m_Kuro", root.transform.FindChild("Button Kuro").gameObject.AddComponent<NekoController>());
			Set(map, "m_NekoGift", root.transform.FindChild("Button Gift").gameObject.AddComponent<NekoGiftController>());
			Set(map, "m_MapFan", Child(root, "MapFanController").AddComponent<MapFanController>());
			Child(root, "MapFanManager").AddComponent<MapFanManager>();
			// The fever gauge's ready mark; the tweet bubble, which MapShareController shares with its
			// buttons, the Facebook and Twitter ones showing whether the share bonus is still there.
			Set(map, "m_FeverReady", Sprite(root, "Fever Ready", "img-fever-ready").gameObject);
			var share = Child(root, "Tweet").AddComponent<MapShareController>();
			var tweet = Child(share.gameObject, "Label Tweet").AddComponent<UILabel>();
			Set(map, "m_LabelTweet", tweet);
			Set(share, "m_LabelTweet", tweet);
			foreach (string x in new[] { "Fb", "Tw", "Line" })
				Set(map, "m_Sprite" + x, Button(share.gameObject, x, "On" + x + "Click").AddComponent<UISprite>());
		},
		// Each animation's prefab under an inactive holder, so that only its copies play.
		["Anime"] = root =>
		{
			var anime = root.GetComponent<AnimeController>();
			GameObject prefabs = Child(root, "Prefabs");
			prefabs.SetActive(false);
			Set(anime, "m_PrefabMoving", Child(prefabs, "Moving").AddComponent<Moving>().gameObject);
			Set(anime, "m_PrefabFever", Child(prefabs, "Fever").AddComponent<Fever>().gameObject);
			Set(anime, "m_PrefabBack", Child(prefabs, "Back").AddComponent<Back>().gameObject);
		},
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
			// The login button, turned off while a membership is signed in, and the app's share buttons.
			GameObject login = root.transform.FindChild("Button ShowLogIn").gameObject;
			Set(setting, "colliderButtonLogin", login.GetComponent<BoxCollider>());
			Set(setting, "sprButtonLogin", login.AddComponent<UISprite>());
			ShareButtons(Child(root, "Share").AddComponent<SettingShareController>());
		},
		// The share buttons in their group; Facebook's and Twitter's sprites show whether the bonus is still there.
		["Share"] = root =>
		{
			var popup = root.GetComponent<PopupShareController>();
			GameObject group = Child(root, "shareButtonGroup");
			Set(popup, "shareButtonGroup", group);
			var share = group.AddComponent<CommonShareController>();
			Set(popup, "shareController", share);
			ShareButtons(share, "sprFacebookButton", "sprTwitterButton");
		},
		// The name field, the bundled avatars (a list of copies of an item showing its picture in its
		// "Texture"), the picker for the album and the camera, and the buttons.
		["ProfileSetting"] = root =>
		{
			var profile = root.GetComponent<ProfileSettingController>();
			root.AddComponent<ImagePicker>();
			Set(profile, "input", Child(root, "Name").AddComponent<UIInput>());
			ProfileSettingListItem item = Prefab<ProfileSettingListItem>(root, "Avatar");
			Child(item.gameObject, "Texture").AddComponent<UITexture>();
			var list = Child(root, "Avatars").AddComponent<ListController>();
			Set(list, "m_ItemPrefab", item.gameObject);
			Set(list, "m_Count", 3);
			Set(profile, "listController", list);
			Set(profile, "okButton", Button(root, "Ok", "OkButtonTap"));
			Set(profile, "cancelButton", Button(root, "Cancel", "CloseButtonTap"));
			Button(root, "Album", "ImagePickButtonTap");
			Set(profile, "btnCameraShot", Button(root, "Camera", "ImageCreateButtonTap"));
		},
		["Help"] = root =>
		{
			var pages = Child(root, "m_PageManager").AddComponent<PageManager>();
			Set(root.GetComponent<HelpController>(), "m_PageManager", pages);
			HelpPage page = Prefab<HelpPage>(root, "HelpPage");
			Set(page, "m_Textures", Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => Resources.Load<Texture2D>("img-help-" + i)));
			Set(pages, "pagePrefab", page.gameObject);
			foreach (string x in new[] { "Next", "Prev" }) Button(root, x, "On" + x + "ButtonClick", pages.gameObject);
		},
		["GemStore"] = root =>
		{
			BillingList list = Child(root, "m_List").AddComponent<GemStoreList>();
			Set(root.GetComponent<GemStoreController>(), "m_List", list);
			Set(list, "m_PrefabItem", Prefab<GemStoreItem>(root, "GemStoreItem").gameObject);
		},
		// The normal and special panels slide as one; the button back to the normal panel shows on
		// the special one. The partner coupons are on the special panel.
		["Store"] = root =>
		{
			var store = root.GetComponent<StoreController>();
			GameObject panels = Child(root, "Panels"), normal = Child(panels, "Group Normal"), special = Child(panels, "Group Special");
			Set(store, "storeAnimationObject", panels);
			Set(store, "objGroupNormal", normal);
			Set(store, "objGroupSpecial", special);
			// The area a flick presses: NGUI sends its press and drag to a collider.
			GameObject drag = Child(panels, "Drag");
			drag.AddComponent<BoxCollider>();
			Set(store, "dragController", drag.AddComponent<PageItem>());
			root.transform.FindChild("Button BtnNormal").gameObject.SetActive(false);
			// Each normal item has its own ad button, shown when it is sold out.
			GameObject ad = root.transform.FindChild("Button ShowAd").gameObject;
			foreach (string x in new[] { "Telescope", "Bag", "Proc", "Car" })
			{
				StoreItem item = Item(store, normal, x);
				item.ButtonShowAd = (GameObject)UnityEngine.Object.Instantiate(ad);
				item.ButtonShowAd.name = ad.name;
				item.ButtonShowAd.transform.parent = item.transform;
			}
			UnityEngine.Object.Destroy(ad);
			// The special item's buy button sits in a group that hides while a bought scope works.
			StoreItem scope = Item(store, special, "SpecialTelescope");
			GameObject buy = Child(scope.gameObject, "Buy");
			scope.ButtonBuy.transform.parent = buy.transform;
			Set(store, "btnBuySpecialTeleScope", buy);
			Child(special, "Coupons").AddComponent<StoreCouponManager>();
		},
		// The popup turns its buy button's collider off away from the store; the coupon image is a button.
		["Coupon"] = root =>
		{
			var coupon = root.GetComponent<CouponController>();
			Transform buy = root.transform.FindChild("Button BuySpecialTelescopeButton");
			Set(coupon, "btnBuyCollider", buy.GetComponent<BoxCollider>());
			Set(coupon, "btnBuy", buy.gameObject.AddComponent<UIButton>());
			Set(coupon, "couponImage", root.transform.FindChild("Button CouponImage").gameObject.AddComponent<UITexture>());
		},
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
			var adOrder = Sprite(root, "adOrder", "img-ad-order").gameObject.AddComponent<ShopAdOrder>();
			Relay(adOrder);
			Set(adOrder, "m_Sprite", adOrder.GetComponent<UISprite>());
			Set(shop, "adOrder", adOrder);
			Set(shop, "tapNotify", Sprite(root, "tapNotify", "img-tap-notify").gameObject);
		},
	};

	// A store item (m_Bag...) holding its buy button.
	static StoreItem Item(StoreController store, GameObject group, string x)
	{
		var item = Child(group, "m_" + x).AddComponent<StoreItem>();
		Set(store, "m_" + x, item);
		item.ButtonBuy = store.transform.FindChild("Button Buy" + x + "Button").gameObject;
		item.ButtonBuy.transform.parent = item.transform;
		return item;
	}

	// What a prefab file nests: parts that the code shows and hides as one.
	static readonly Dictionary<Type, Action<Component>> Prefabs = new Dictionary<Type, Action<Component>>
	{
		[typeof(ProcMat)] = c => Get<Component>(c, "m_LabelRequire").transform.parent = Get<GameObject>(c, "m_Require").transform,
		// The coin's container, whose collider the coin switches, is the coin itself with the relay's collider.
		[typeof(ShopCoin)] = c =>
		{
			if (Get<Transform>(c, "m_Container") is Transform old && old != c.transform) UnityEngine.Object.Destroy(old.gameObject);
			Set(c, "m_Container", c.transform);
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
		return prefab;
	}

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

	// A button "Button <name>" under its owner, relaying its click to the handler of the target (the owner if none).
	static GameObject Button(GameObject owner, string name, string handler, GameObject target = null)
	{
		GameObject button = Child(owner, "Button " + name);
		button.AddComponent<BoxCollider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target ?? owner;
		message.functionName = handler;
		return button;
	}

	// A share controller's Facebook, Twitter and LINE buttons; the sprite fields named are the first ones' sprites.
	static void ShareButtons(ShareController share, params string[] sprites)
	{
		string[] networks = { "Fb", "Tw", "Line" };
		for (int i = 0; i < networks.Length; i++)
		{
			GameObject button = Button(share.gameObject, networks[i], "On" + networks[i] + "Click");
			if (i < sprites.Length) Set(share, sprites[i], button.AddComponent<UISprite>());
		}
	}

	// The menu tabs, named "Tab <scene>" and opening that scene, under the controller's m_TabMenu.
	static void Tabs(GameObject root, params string[] scenes)
	{
		var tabs = Child(root, "Tabs").AddComponent<SSTabController>();
		foreach (string name in scenes)
		{
			GameObject tab = Child(tabs.gameObject, "Tab " + name);
			tab.AddComponent<BoxCollider>();
			Set(tab.AddComponent<MenuTab>(), "m_TabName", name);
		}
		Set(root.GetComponent<SSController>(), "m_TabMenu", tabs);
	}

	// A "new" badge: a sprite that shows while its object is active.
	static GameObject Badge(GameObject parent, string name)
	{
		return Sprite(parent, name, "icon-new").gameObject;
	}

	// The pages of a list: a page manager in the owner's field, copying a page prefab that carries the
	// page component and, if given, an item prefab that carries the item component, and the Next and
	// Prev buttons. Returns the owner.
	static GameObject Pager(GameObject owner, string field, Type manager, Type page, Type item = null)
	{
		Component pages = Child(owner, field).AddComponent(manager), content = Child(owner, "Page").AddComponent(page);
		Set(owner.GetComponent<MonoBehaviour>(), field, pages);
		Set(pages, "pagePrefab", content.gameObject);
		if (item != null) Set(content, "m_ItemPrefab", Child(owner, "Item").AddComponent(item).gameObject);
		// Its page buttons (a page index manager shows each only where there is a page to go to).
		foreach (string x in new[] { "Next", "Prev" }) Set(pages, "button" + x, Button(owner, x, "On" + x + "ButtonClick", pages.gameObject));
		return owner;
	}

	// with: scripts a developer drops onto the first scene (--with), each on an object of its own that
	// also holds the Animation and Renderer such scripts reach through Component.animation and .renderer.
	public static void Register(params Type[] with)
	{
		SceneTable.onPlaceholderComponent = c =>
		{
			Relay(c);
			if (Prefabs.TryGetValue(c.GetType(), out Action<Component> nest)) nest(c);
		};
		SceneTable.Register(First, root =>
		{
			foreach (Type type in FirstScene) Child(root, type.Name).AddComponent(type);
			// The tutorial's guide arrow, hidden under its manager until a step points it at something.
			Transform tutorial = root.transform.FindChild("SSTutorialManager");
			GameObject arrow = Child(tutorial.gameObject, "GuideArrow");
			arrow.SetActive(false);
			var guide = arrow.AddComponent<GuideArrow>();
			Set(guide, "anim", arrow.AddComponent<Animation>());
			Set(guide, "sprite", Sprite(arrow, "Arrow", "img-arrow"));
			Set(tutorial.GetComponent<SSTutorialManager>(), "m_Arrow", guide);
			foreach (Type type in with)
			{
				GameObject go = Child(root, type.Name);
				go.AddComponent<Animation>();
				go.AddComponent<Renderer>();
				go.AddComponent(type);
			}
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
				GameObject button = Button(root, x, m.Name);
				// The controller's own field for that button, if it has one (m_ButtonNext, btnNormal).
				foreach (string field in new[] { "m_Button" + x, "btn" + x, char.ToLower(x[0]) + x.Substring(1) }) Set(root.GetComponent(controller), field, button, typeof(GameObject));
			}
		if (Extras.TryGetValue(root.name, out Action<GameObject> extra)) extra(root);
	}

	// A prefab item answers taps as its prefab file sets it up: a component with a click handler
	// (OnTap, On...Tap, On...Click, OnCustomerTouch) gets a collider and a relay of the click to it.
	static void Relay(Component c)
	{
		// A relay the game adds at run time (WaitState's, inside its class) is no part of the prefab.
		if (c is UIButtonMessage || c.GetType().IsNested) return;
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Declared))
				if (m.GetParameters().Length == 0 && Regex.IsMatch(m.Name, "^On\\w*(Tap|Click)$|^OnCustomerTouch$"))
				{
					BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
					// The collider the component switches on and off is this one (Otakara's buttonCollider,
					// a customer's _collider).
					foreach (FieldInfo f in t.GetFields(Declared))
						if (f.FieldType == typeof(BoxCollider))
						{
							if (f.GetValue(c) is Component old && old.gameObject != c.gameObject) UnityEngine.Object.Destroy(old.gameObject);
							f.SetValue(c, box);
						}
					// OnClick itself is NGUI's message: the collider is all it needs.
					if (m.Name != "OnClick")
					{
						// Its own object as the target: a scene fills a relay's empty target with a placeholder.
						UIButtonMessage message = c.gameObject.AddComponent<UIButtonMessage>();
						message.target = c.gameObject;
						message.functionName = m.Name;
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

	static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, Declared).GetValue(target);

	static void Set(object target, string field, object value, Type type = null)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, Declared);
			if (f != null && (type == null || f.FieldType == type)) { f.SetValue(target, value); return; }
		}
	}
}
