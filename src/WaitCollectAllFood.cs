/*
 * Tutorial step targeting "Food" that shows the tutorial arrow at "Container Food" with offset
 * (224, 76, 0).
 */
using System.Collections;
using UnityEngine;

public class WaitCollectAllFood : WaitState
{
	protected override IEnumerator IERun()
	{
		GameObject container = GameObject.Find("Container Food");
		SSTutorialManager.Instance.ShowArrow(container.transform, new Vector3(224f, 76f, 0f));
		yield return 0;
	}

	protected override string ObjectName()
	{
		return "Food";
	}
}
