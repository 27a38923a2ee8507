using System;
using System.Collections.Generic;
using UnityEngine;
// UITweenerExtend.cs

// ---- NGUI 에서 차용해옴 ----
public abstract class UITweenerExtend : MonoBehaviour
{
	/// <summary>
	/// Current tween that's being processed.
	/// </summary>

	static public UITweenerExtend current;

	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
		Spring,

		// Quad
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,

		EaseOutInQuad,

		// Cubic
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,

		// Cubic
		EaseOutInCubic,

		// Quart
		EaseInQuart,
		EaseOutQuart,
		EaseInOutQuart,

		// Quart
		EaseOutInQuart,

		// Quint
		EaseInQuint,
		EaseOutQuint,
		EaseInOutQuint,

		// Quint
		EaseOutInQuint,

		// Sine
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,

		// Sine
		EaseOutInSine,

		// Expo
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,

		// Expo
		EaseOutInExpo,

		// Circ
		EaseInCirc,
		EaseOutCirc,
		EaseInOutCirc,

		// Back
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,

		// Elastic
		EaseInElastic,
		EaseOutElastic,
		EaseInOutElastic,

		Punch,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	[HideInInspector] public Method method = Method.Linear;
	[HideInInspector] public Style style = Style.Once;
	[HideInInspector] public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	[HideInInspector] public bool ignoreTimeScale = true;
	[HideInInspector] public float delay = 0f;
	[HideInInspector] public float duration = 1f;
	[HideInInspector] public bool steeperCurves = false;
	[HideInInspector] public int tweenGroup = 0;

	/// <summary>
	/// Delegate that will be executed when the tween has finished.
	/// </summary>

	[HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// Object and method that receive a message when the tween has finished.
	/// </summary>

	[HideInInspector] public GameObject eventReceiver;
	[HideInInspector] public string callWhenFinished;

	// Whether this tween has started
	bool mStarted = false;
	float mStartTime = 0f;

	// How long is the duration of this tween?
	float mDuration = 0f;

	// Amount per second
	float mAmountPerDelta = 1000f;

	// Current tween factor
	float mFactor = 0f;

	/// <summary>
	/// Amount advanced per delta time.
	/// </summary>

	public float amountPerDelta
	{
		get
		{
			// Recomputed only when duration changes; this also overwrites any reversed sign set by
			// Play or Toggle, so a changed duration resumes forward. Zero or negative duration
			// gives 1000 per second, which finishes in about one frame.
			if (mDuration != duration)
			{
				mDuration = duration;
				// Example: duration 0.25 gives 4 per second, so a 0.1 s frame advances the factor
				// by 0.4.
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>
	/// Tween factor, 0-1 range.
	/// </summary>

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	/// <summary>
	/// Direction that the tween is currently playing in.
	/// </summary>

	public AnimationOrTween.Direction direction { get { return (mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward); } }

	/// <summary>
	/// Cache the relevant values, in case the user forgets before playing the tween.
	/// </summary>

	void Reset()
	{
		if (!mStarted)
		{
			SetStartToCurrentValue();
			SetEndToCurrentValue();
		}
	}

	/// <summary>
	/// Update as soon as it's started so that there is no delay.
	/// </summary>

	protected virtual void Start () { Update(); }

	/// <summary>
	/// Update the tweening factor and call the virtual update function.
	/// </summary>

	void Update ()
	{
		float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			// The delay is measured from the first Update after start or re-enable, since
			// OnDisable clears mStarted.
			mStartTime = time +  delay;
		}

		if (time < mStartTime) return;

		// Advance the sampling factor
		mFactor += amountPerDelta * dt;

		// Loop style won't stop at the end
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				// Keeps only the fractional part, so an overshoot to 1.3 wraps to 0.3 instead of
				// clamping.
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				// Reflects the overshoot back from the end: 1.2 becomes 0.8, and the direction
				// flips.
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				// Reflects an undershoot past zero: -0.2 becomes 0.2, and the direction flips
				// forward again.
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		// If the factor goes out of range and this is a one-time tweening operation, disable the script
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			// The final sample is taken with isFinished true before the callbacks, so listeners
			// see the end value already applied.
			Sample(mFactor, true);

			// Listeners can read current to learn which tween finished; it is cleared once they
			// return.
			current = this;
			EventDelegate.Execute(onFinished);

			// Deprecated legacy functionality support
			// Notification after the finished tweening operation, if direction selected accordingly
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			current = null;

			// Disables only when the factor rests at the end it was heading for, so a listener
			// that reverses the tween keeps it running.
			if ((mFactor == 1f && mAmountPerDelta > 0f) ||
				(mFactor == 0f && mAmountPerDelta < 0f))
			{
				enabled = false;
			}
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Mark the tween as not started when disabled.
	/// </summary>

	void OnDisable () { mStarted = false; }

	/// <summary>
	/// Manually sample the tween at the specified factor.
	/// </summary>

	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);

		// At the moment, I didn't check every possibility. I'm guessing Sine, Circ, Expo, Bounce, Elastic and Back need/should be by-passed.
		if (method == Method.EaseOutInQuad){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutQuad) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInQuad) / 2f + 0.5f;
			}
		}else if (method == Method.EaseOutInCubic){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutCubic) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInCubic) / 2f + 0.5f;
			}
		}else if (method == Method.EaseOutInQuart){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutQuart) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInQuart) / 2f + 0.5f;
			}
		}else if (method == Method.EaseOutInQuint){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutQuint) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInQuint) / 2f + 0.5f;
			}
		}else if (method == Method.EaseOutInExpo){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutExpo) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInExpo) / 2f + 0.5f;
			}
		}else if (method == Method.EaseOutInSine){
			if(val < 0.5f){
				val =  SamplingValue(val * 2f, Method.EaseOutSine) / 2f;
			}else{
				val =  SamplingValue(val * 2f - 1f, Method.EaseInSine) / 2f + 0.5f;
			}
		}else{
			val = SamplingValue(val, method);
		}

		// -1 is the sentinel for "skip this sample", returned by the elastic and punch curves at
		// factor 0, so OnUpdate is not called for that frame. At factor 1 they return their end
		// value.
		if(val != -1f){
			// The animation curve remaps the eased value; by default it runs from 0 to 1 with
			// eased tangents.
			OnUpdate((animationCurve == null) ? val : animationCurve.Evaluate(val), isFinished);
		}
	}

	private float SamplingValue(float val, Method method){

		if (method == Method.EaseIn){

			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			// Squaring after the sine ease-in makes the start flatter; 0.5 maps to about 0.29,
			// then to about 0.09.
			if (steeperCurves) val *= val;
		}else if (method == Method.EaseOut){

			val = Mathf.Sin(0.5f * Mathf.PI * val);

			if (steeperCurves){

				val = 1f - val;
				val = 1f - val * val;
			}
		}else if (method == Method.EaseInOut){
			const float pi2 = Mathf.PI * 2f;

			// Subtracting a full sine period gives a symmetric S curve that still passes through
			// 0, 0.5 and 1.
			val = val - Mathf.Sin (val * pi2) / pi2;

			if (steeperCurves){

				val = val * 2f - 1f;
				float sign = Mathf.Sign(val);
				val = 1f - Mathf.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		}else if (method == Method.BounceIn){

			val = BounceLogic(val);
		}else if (method == Method.BounceOut){

			val = 1f - BounceLogic(1f - val);
		}else if (method == Method.EaseInQuad){
			
			val *= val;
		}else if (method == Method.EaseOutQuad){
			
			val = -val * (val - 2.0f);
		}else if (method == Method.EaseInOutQuad){
			// The in-out curves rescale the input to 0..2 and use the first half for the ease-in
			// and the second half for the ease-out.
			val /= 0.5f;
			if(val < 1)
			{
				val = 0.5f * val * val;
			}
			else{
				val--;
				val = -0.5f * (val * (val - 2) - 1);
			}
		}else if (method == Method.EaseInCubic){
			
			val = val * val * val;
		}else if (method == Method.EaseOutCubic){
			
			val--;
			val = val * val * val + 1;
		}else if (method == Method.EaseInOutCubic){
			val /= 0.5f;
			if(val < 1){
				val = 0.5f * val * val * val;
			}else{
				val -= 2;
				val = 0.5f * (val * val * val + 2);
			}
		}else if (method == Method.EaseInQuart){
			
			val = val * val * val * val;
		}else if (method == Method.EaseOutQuart){
			
			val--;
			val = -(val * val* val * val - 1);
		}else if (method == Method.EaseInOutQuart){
			val /= 0.5f;
			if(val < 1){
				val = 0.5f * val * val * val * val;
			}else{
				val -= 2;
				val = -0.5f * (val * val * val * val - 2);
			}
		}else if (method == Method.EaseInQuint){
			
			val = val * val * val * val * val;
		}else if (method == Method.EaseOutQuint){
			
			val--;
			val = (val * val * val * val * val + 1);
		}else if (method == Method.EaseInOutQuint){
			val /= 0.5f;
			if(val < 1){
				val = 0.5f * val * val * val * val * val;
			}else{
				val -= 2;
				val = 0.5f * (val * val * val * val * val + 2);
			}
		}else if (method == Method.EaseInSine){

			val = -Mathf.Cos(val / 1 * (Mathf.PI * 0.5f)) + 1;
		}else if (method == Method.EaseOutSine){

			val = Mathf.Sin(val / 1 * (Mathf.PI * 0.5f));
		}else if (method == Method.EaseInOutSine){

			val = -0.5f * (Mathf.Cos(Mathf.PI * val / 1) - 1);
		}else if (method == Method.EaseInExpo){

			val = Mathf.Pow(2, 10 * (val / 1 - 1));
		}else if (method == Method.EaseOutExpo){

			val = -Mathf.Pow(2, -10 * val / 1) + 1;
		}else if (method == Method.EaseInOutExpo){
			val /= 0.5f;
			if(val < 1){
				val = 0.5f * Mathf.Pow(2, 10 * (val -1));
			}else{
				val--;
				val = 0.5f * (-Mathf.Pow(2, -10 * val) + 2);
			}
		}else if (method == Method.EaseInCirc){

			val = -(Mathf.Sqrt(1 - val * val) - 1);
		}else if (method == Method.EaseOutCirc){

			val--;
			val = Mathf.Sqrt(1 - val * val);
		}else if (method == Method.EaseInOutCirc){
			val /= 0.5f;
			if(val < 1){
				val = -0.5f * (Mathf.Sqrt(1 - val * val) - 1);
			}else{
				val -= 2;
				val = 0.5f * (Mathf.Sqrt(1 - val * val) + 1);
			}
		}else if (method == Method.EaseInBack){

			// 1.70158 sets how far the back curves overshoot below 0 or above 1 before they
			// settle.
			float s = 1.70158f;
			val /= 1;
			val = val * val * ((s + 1) * val - s);
		}else if (method == Method.EaseOutBack){
			float s = 1.70158f;
			val = (val / 1) - 1;
			val = val * val * ((s + 1) * val + s) + 1;
		}else if (method == Method.EaseInOutBack){
			float s = 1.70158f;
			val /= 0.5f;
			if((val) < 1){
				// The in-out back curve scales the overshoot by 1.525 because each half covers
				// only half the span.
				s *= (1.525f);
				val = 0.5f * (val * val * (((s) + 1) * val - s));
			}else{
				val -= 2;
				s *= (1.525f);
				val = 0.5f * (val * val * (((s) + 1) * val + s) + 2);
			}
		}else if (method == Method.EaseInElastic){
			float a = 1f;
			float p = a * 0.3f;
			float s = 0;
			float amp = 0f;

			if (val == 0){

				return -1;
			}

			if ((val = val / a) == 1){

				val=1;
				return val;
			}

			// amp starts at 0, so this branch always runs, with amplitude 1 and phase p/4.
			if (amp == 0f || amp < Mathf.Abs (1)){

				amp = 1; 
				s = p / 4;
			}else{

				s = p / (Mathf.PI * 2) * Mathf.Asin (1 / amp);
			}

			val =  -(amp * Mathf.Pow(2,10 * (val -=1)) * Mathf.Sin( (val * a - s) * (2 * Mathf.PI) / p ));
		}else if (method == Method.EaseOutElastic){
			float a = 1f;
			float p = a * 0.3f;
			float s = 0f;
			float amp = 0f;

			if (val == 0){

				return -1;
			}

			if ((val = val / a) == 1){

				val=1;
				return val;
			}

			if (amp == 0f || amp < Mathf.Abs (1)){

				amp = 1; 
				s = p / 4;
			}else{

				s = p / (Mathf.PI * 2) * Mathf.Asin (1 / amp);
			}

			val =  (amp * Mathf.Pow(2,-10 * val) * Mathf.Sin( (val * a - s) * (2 * Mathf.PI) / p ) + 1);
		}else if (method == Method.EaseInOutElastic){
			float a = 1f;
			float p = a * 0.3f;
			float s = 0f;
			float amp = 0f;

			if(val == 0){

				val = 0;
				return -1;
			}

			if((val = val / (a / 2)) == 2){
				val = 1;
				return val;
			}

			if (amp == 0f || amp < Mathf.Abs (1)){

				amp = 1; 
				s = p / 4;
			}else{

				s = p / (Mathf.PI * 2) * Mathf.Asin (1 / amp);
			}

			if(val < 1){

				val = -0.5f * (amp * Mathf.Pow(2,10 * (val -= 1)) * Mathf.Sin((val * a - s) * (2 * Mathf.PI) / p));
			}else{

				val = amp * Mathf.Pow(2,-10 * (val -= 1)) * Mathf.Sin( (val * a - s) * (2 * Mathf.PI) / p) * 0.5f + 1;
			}
		}else if (method == Method.Punch){
			float s = 9f;
			float amp = 1.5f;

			if(val == 0){

				return -1;
			}else if(val == 1){

				val = 0;
				return val;
			}

			float p = 0.3f;
			// Asin(0) is 0, so the phase offset here is always zero, and the result decays back
			// toward 0 rather than ending at 1.
			s = p / (Mathf.PI * 2) * Mathf.Asin (0);
			val = amp * Mathf.Pow(2,-10 * val) * Mathf.Sin( (val * 1 - s) * (2 * Mathf.PI) / p );
		}

		return val;
	}

	private float BounceLogic(float val)
	{
		// Four parabolic arcs split at k/2.75 make each bounce lower than the one before. Each arc
		// peaks at 0.75, 0.9375 and 0.984375, and the last one lands at 1.
		if (val < 0.363636f) // 0.363636f = (1/ 2.75f)
		{
			val = 7.5625f * val * val;
		}
		else if (val < 0.727272f) // 0.727272f = (2 / 2.75f)
		{
			val = 7.5625f * (val -= 0.545454f) * val + 0.75f; // 0.545454f = (1.5f / 2.75f) 
		}
		else if (val < 0.909090f) // 0.909090f = (2.5f / 2.75f) 
		{
			val = 7.5625f * (val -= 0.818181f) * val + 0.9375f; // 0.818181f = (2.25f / 2.75f) 
		}
		else
		{
			val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f; // 0.9545454f = (2.625f / 2.75f)
		}
		return val;
	}

	/// <summary>
	/// Play the tween forward.
	/// </summary>

	[Obsolete("Use PlayForward() instead")]
	public void Play () { Play(true); }

	/// <summary>
	/// Play the tween forward.
	/// </summary>

	public void PlayForward () { Play(true); }

	/// <summary>
	/// Play the tween in reverse.
	/// </summary>

	public void PlayReverse () { Play(false); }

	/// <summary>
	/// Play the tween.
	/// </summary>

	public void Play (bool forward)
	{
		// Reading amountPerDelta first refreshes the rate if duration changed; the direction sign
		// is then applied on top.
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		// Samples at once, so the first frame is not left showing the old value.
		Update();
	}

	/// <summary>
	/// Manually reset the tweener's state to the beginning.
	/// If the tween is playing forward, this means the tween's start.
	/// If the tween is playing in reverse, this means the tween's end.
	/// </summary>

	public void ResetToBeginning ()
	{
		mStarted = false;
		// The beginning depends on direction, so a reversed tween resets to factor 1.
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Flip the tween and play it forward.
	/// </summary>

	public void Toggle ()
	{
		if (mFactor > 0f)
		{
			// Reverses from the current factor rather than restarting, so a half-played tween
			// rewinds from where it is.
			mAmountPerDelta = -amountPerDelta;
		}
		else
		{
			mAmountPerDelta = Mathf.Abs(amountPerDelta);
		}
		enabled = true;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public T Begin<T> (GameObject go, float duration) where T : UITweenerExtend
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();

		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		// Forces forward playback even on a reused component that was last played in reverse.
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.style = Style.Once;
		// The curve, style and legacy receiver are reset, so an earlier caller's settings do not
		// carry over to a reused component.
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;

		if (duration <= 0)
		{
			// With zero or negative duration it jumps straight to the end value, firing OnUpdate
			// as finished, and stays disabled.
			comp.Sample(1, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>
	/// Set the 'from' value to the current one.
	/// </summary>

	virtual public void SetStartToCurrentValue () { }

	/// <summary>
	/// Set the 'to' value to the current one.
	/// </summary>

	virtual public void SetEndToCurrentValue () { }
	
	abstract protected void OnUpdate (float factor, bool isFinished);
}
