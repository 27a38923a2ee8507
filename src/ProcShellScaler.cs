/*
 * Rescales its object every frame from the screen's aspect ratio.
 */
using UnityEngine;

public class ProcShellScaler : MonoBehaviour {
	
	private void Update() {
		const float DEFAULT_RATIO = 0.5625f;//9:16
		const float DEFAULT_MIN_RATIO = 0.6666667f;
		
		float curRatio = (float)Screen.width / Screen.height;
		if(curRatio > DEFAULT_MIN_RATIO + 0.1f) {
			curRatio = DEFAULT_MIN_RATIO;
		}
		
		// At 9:16 the scale is 1; ratios above about 0.767 are clamped to 2/3, giving 0.84375.
		transform.localScale = Vector3.one * (DEFAULT_RATIO / curRatio);
	}
}
