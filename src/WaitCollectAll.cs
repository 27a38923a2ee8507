/*
 * Tutorial step targeting "Mat" that shows the tutorial arrow at "Bag Animation" with offset (0,
 * 118, 0).
 */
using System.Collections;
using UnityEngine;

public class WaitCollectAll : WaitState
{
	protected override IEnumerator IERun()
	{
		GameObject bag = GameObject.Find("Bag Animation");
		SSTutorialManager.Instance.ShowArrow(bag.transform, new Vector3(0f, 118f, 0f));
		yield return 0;
	}

	protected override string ObjectName()
	{
		return "Mat";
	}
}
