using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rule classes run on the real master data and a fresh PlayerPrefs folder, with the
// singletons they reach (GameManager, the time managers) on objects, as the scenes hold them.
public class RulesTests
{
	public RulesTests()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.SetInt("played_tutorial", 1);
		GameObject go = new GameObject("GameManager");
		go.AddComponent<GameManager>();
		go.AddComponent<MapManager>();
		go.AddComponent<ProcManager>();
		go.AddComponent<SpecialTelescopeManager>();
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

	// A gift drawn with the gems left out, when they held all the weight: the error index, not a
	// redraw forever.
	[Fact]
	public void ADrawWithNoWeightLeftGivesTheErrorIndex()
	{
		Task<int> draw = Task.Run(() => SSMath.RandomWithRare(new List<int> { 100, 0, 0 }, 0));
		Assert.True(draw.Wait(2000));
		Assert.Equal(-1, draw.Result);
	}
}
