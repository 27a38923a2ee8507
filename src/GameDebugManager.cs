/*
 * A debug panel drawn with immediate-mode GUI on every OnGUI pass. Its buttons force the moving or
 * fever state, add materials, food, gold or gems, jump to the Proc screen, or set a cat's level.
 * Two counters choose which material or food id the middle rows add to.
 */
using UnityEngine;

public class GameDebugManager : MonoBehaviour {
	/// <summary>
	/// Down and Up change these ids with no bounds, so they can reach 0 or below; the value is
	/// passed on as a string.
	/// </summary>
	private int curMatId = 1;
	private int curFoodId = 1;
	private void OnGUI() {
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("MOVING")) {
			SelfMoveLogic.SetMoving();
		}
		if (GUILayout.Button("FEVER")) {
			SelfMoveLogic.SetFever();
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("MAT1 +10")) {
			SelfTruckLogic.AddMat("1", 10, true);
		}
		if (GUILayout.Button("MAT2 +10")) {
			SelfTruckLogic.AddMat("2", 10, true);
		}
		if (GUILayout.Button("FOOD1 +10")) {
			SelfTruckLogic.AddFood("1", 10, true);
		}
		if (GUILayout.Button("FOOD2 +10")) {
			SelfTruckLogic.AddFood("2", 10, true);
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("GOLD + 1000000")) {
			SelfCommonLogic.UpdateGold(1000000);
		}
		if (GUILayout.Button("Gem + 1")) {
			SelfCommonLogic.UpdateGem(1);
		}
		// The Button call comes first in the condition, so the button is always drawn; a click is
		// ignored while an "Anime" scene is active or queued.
		if (GUILayout.Button("Go Proc") && !SceneManager.Instance.IsSceneActiveOrInQueue("Anime")) {
			SceneManager.Instance.Screen("Proc", null, null, null);
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Down")) {
			curMatId--;
		}
		if (GUILayout.Button("Add 10 Mat of " + curMatId)) {
			SelfTruckLogic.AddMat(curMatId.ToString(), 10, true);
		}
		if (GUILayout.Button("Up")) {
			curMatId++;
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Down")) {
			curFoodId--;
		}
		if (GUILayout.Button("Add 10 Food of " + curFoodId)) {
			SelfTruckLogic.AddFood(curFoodId.ToString(), 10, true);
		}
		if (GUILayout.Button("Up")) {
			curFoodId++;
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button ("Set Mike Lv 29")) {
			SelfProcLogic.Procs.NekoLevel = 29;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
