using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rule classes run on the real master data and a fresh PlayerPrefs folder, with the
// singletons they reach (GameManager, the time managers) on objects, as the first scene holds them.
public class RulesTests
{
	static readonly Type[] Logics = { typeof(SelfCommonLogic), typeof(SelfMoveLogic), typeof(SelfTruckLogic), typeof(SelfMapLogic),
		typeof(SelfProcLogic), typeof(SelfShopLogic), typeof(SelfOrderLogic), typeof(SelfNoteLogic), typeof(SelfSettingLogic) };

	public RulesTests()
	{
		Frame.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.SetInt("played_tutorial", 1);
		GameObject go = new GameObject("GameManager");
		go.AddComponent<GameManager>();
		go.AddComponent<MapManager>();
		go.AddComponent<ProcManager>();
		go.AddComponent<SpecialTelescopeManager>();
		Load();
	}

	// A new process: every rule class runs its static constructor again, loading from PlayerPrefs.
	static unsafe void Load()
	{
		foreach (Type t in Logics)
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
	}

	static DateTime Now = DateTime.Now;

	static void Pass(Action<DateTime, DateTime> next, int seconds)
	{
		next(Now, Now.AddSeconds(seconds));
	}

	[Fact]
	public void Cooking()
	{
		RecipeData fish = Recipe.GetById("1");
		SelfRecipe r;
		Assert.Equal(DataError.NOT_ENOUGH_MATERIAL, SelfProcLogic.MakeFood(fish, out r));

		SelfTruckLogic.AddMat("1", 2);
		Assert.Equal(DataError.NO_ERROR, SelfProcLogic.MakeFood(fish, out r));
		Assert.Equal(1, SelfTruckLogic.MatQuantity("1"));
		Assert.Equal(fish.Time, r.RemainTime);
		Assert.Equal(DataError.NO_ERROR, SelfProcLogic.MakeFood(fish, out r));
		Assert.Equal(DataError.FULL_FOOD, SelfProcLogic.MakeFood(fish, out r));

		string done = null;
		SelfProcLogic.onFoodDone = (procId, recipe) => done = procId;
		Pass(SelfProcLogic.NextSeconds, fish.Time - 1);
		Assert.Null(done);
		Pass(SelfProcLogic.NextSeconds, 1);
		SelfProcLogic.onFoodDone = null;
		Assert.Equal("1", done);
		Assert.Equal(Default.DEFAULT_QUANTITY_PROC_TO, SelfProcLogic.Procs.ListFood[fish.FoodId]);

		Assert.Equal(DataError.NO_ERROR, SelfProcLogic.TakeFood(fish.FoodId));
		Assert.Equal(1, SelfTruckLogic.FoodQuantity(fish.FoodId));
		Assert.Equal(Default.DEFAULT_QUANTITY_PROC_TO - 1, SelfProcLogic.Procs.ListFood[fish.FoodId]);
	}

	[Fact]
	public void Selling()
	{
		Assert.Equal(DataError.HAS_NOT_FOOD, SelfShopLogic.BringToSell("1", "1"));
		SelfTruckLogic.AddFood("1", 2, false);
		Assert.Equal(DataError.NO_ERROR, SelfShopLogic.BringToSell("1", "1"));
		Assert.Equal(0, SelfTruckLogic.FoodQuantity("1"));

		int price = SelfShopLogic.Price(Food.GetById("1"), false);
		Pass(SelfShopLogic.NextSeconds, 3600);
		Assert.Equal(2 * price, SelfShopLogic.Shop.WaitingGold);
		Assert.True(SelfShopLogic.IsNothingSell());

		long gold = SelfCommonLogic.Common.Gold;
		Assert.Equal(DataError.NO_ERROR, SelfShopLogic.TakeGold(price));
		Assert.Equal(DataError.NO_ERROR, SelfShopLogic.TakeAllGold());
		Assert.Equal(DataError.NO_GOLD, SelfShopLogic.TakeGold(price));
		SelfCommonLogic.TakeAllFromWaitingGold();
		Assert.Equal(gold + 2 * price, SelfCommonLogic.Common.Gold);
	}

	[Fact]
	public void Orders()
	{
		SelfOrderLogic.NextOrder(1);
		OrderData order = Order.GetById(SelfOrderLogic.Orders.ListOrder["1"].Id);
		Assert.Equal(DataError.ORDER_NOT_EXIST, SelfOrderLogic.FinishOrder("2"));
		Assert.Equal(DataError.ORDER_NOT_ENOUGH_FOOD, SelfOrderLogic.FinishOrder("1"));

		SelfTruckLogic.AddFood(order.FoodId[0], order.FoodQuantity[0], false);
		Assert.Equal(DataError.NO_ERROR, SelfOrderLogic.FinishOrder("1"));
		Assert.Equal(order.Price, SelfShopLogic.Shop.WaitingGold);
		Assert.Equal(0, SelfTruckLogic.FoodQuantity(order.FoodId[0]));
	}

	[Fact]
	public void Store()
	{
		SelfCommonLogic.UpdateGold(-(int)SelfCommonLogic.Common.Gold);
		Assert.Equal(DataError.NOT_ENOUGH_GOLD, SelfMapLogic.LevelBagUp());
		Assert.Equal(DataError.CAR_REQUIRE_NOT_MATCH, SelfShopLogic.LevelCarUp());

		SelfCommonLogic.UpdateGold(StoreBag.GetGoldByLevel(2));
		Assert.Equal(DataError.NO_ERROR, SelfMapLogic.LevelBagUp());
		Assert.Equal(2, SelfMapLogic.Map.BagLevel);
		Assert.Equal(0, SelfCommonLogic.Common.Gold);
		Assert.Equal(DataError.BAG_MAX_ALREADY, SelfMapLogic.LevelBagUp());
	}

	[Fact]
	public void Collecting()
	{
		SelfCommonLogic.UpdateGem(-(int)SelfCommonLogic.Common.Gem);
		Assert.Equal(DataError.INSTANT_BUT_NOT_COLLECTING, SelfMapLogic.InstantFullBag());
		SelfMapLogic.StartCollect();
		Assert.Equal(DataError.NOT_ENOUGH_GEM, SelfMapLogic.InstantFullBag());

		Pass(SelfMapLogic.NextSeconds, SelfMapLogic.GetTimeFull());
		Assert.True(SelfMapLogic.IsFull());
		Assert.Equal(SelfMapLogic.Capacity(), SelfMapLogic.MatQuantity("1"));
		Assert.Equal(0, SelfMapLogic.TotalRemainTime());
	}

	// A check-in during a drive starts the trip again: the timers are sped up once, not twice.
	[Fact]
	public void MovingAgainKeepsTheTimersInOneScale()
	{
		SelfMapLogic.StartCollect();
		SelfMoveLogic.SetMoving();
		SelfMoveLogic.SetNormalToMap();
		int remain = SelfMapLogic.TotalRemainTime();
		SelfMoveLogic.SetMoving();
		SelfMoveLogic.SetNormalToMap();
		Assert.InRange(SelfMapLogic.TotalRemainTime(), remain - 1, remain);
	}

	[Fact]
	public void Saving()
	{
		SelfCommonLogic.UpdateGold(40);
		SelfTruckLogic.AddMat("1", 3);
		Assert.Equal(DataError.NO_ERROR, SelfProcLogic.MakeFood(Recipe.GetById("1"), out SelfRecipe r));
		Assert.Equal(2, SelfTruckLogic.MatQuantity("1"));
		SelfOrderLogic.NextOrder(1);
		long gold = SelfCommonLogic.Common.Gold;
		GameManager.Instance.Save();

		Frame.Reset();
		Load();
		Assert.Equal(gold, SelfCommonLogic.Common.Gold);
		Assert.Equal(2, SelfTruckLogic.MatQuantity("1"));
		Assert.Equal(2, SelfProcLogic.Level());
		Assert.Equal(r.RemainTime, SelfProcLogic.GetByProcId("1").ListRecipe[0].RemainTime);
		Assert.True(SelfOrderLogic.Orders.ListOrder.ContainsKey("1"));
	}
}
