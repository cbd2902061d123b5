/*
 * Drives the animated menu screens. Each public screen method tints the shared background material
 * and destroys the previous screen's units through clean. It then spawns new units from
 * mGame.genMenuUnit and shows mMenuParent. Units go into mUnits, whose members FixedUpdate bounces
 * one after another in a loop started by resetBounceTween, or into mStaticUnits, which stay in
 * place. Update runs only while mGame.mPause is set: it smooths the accelerometer X reading to
 * tilt every unit's shadow and steps any background colour blend begun by blendBcg. Sizes and
 * positions are fractions of Screen.width and Screen.height, some divided by mRatioFactor to
 * follow the aspect ratio.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public GameObject mMenuParent;
	/// <summary>
	/// Screen width / height divided by 0.5633803. It equals 1 when the aspect matches that value
	/// and grows on wider screens, which shrinks every size and offset divided by it.
	/// </summary>
	float mRatioFactor;

	public Data mData;
	public Game mGame;

	public dfSprite mMMLogo;
	public dfSprite mPLogo;

	/// <summary>
	/// Indexes into mMenuColors in declaration order, from Pause at 0 to Mail at 7. All eight are
	/// used, so the inspector array needs at least eight entries.
	/// </summary>
	enum E_MenuColors
	{
		Pause,
		MainMenu,
		GameOver,
		Settings,
		Premium,
		Credits,
		Splash,
		Mail
	}
	public Color[] mMenuColors;

	/// <summary>
	/// Units in the bounce loop; FixedUpdate animates them one at a time in list order.
	/// </summary>
	System.Collections.Generic.List<sUnit> mUnits;
	/// <summary>
	/// Units that never bounce; only their shadows move, tilted by Update.
	/// </summary>
	System.Collections.Generic.List<sUnit> mStaticUnits;

	/// <summary>
	/// Shadow half sizes for each list. The screen methods set them before spawning units, and
	/// updateShadowInclination later scales them by mCellShadowSizeScale and 0.5.
	/// </summary>
	float mShadowsHalfSize;
	float mStaticShadowsHalfSize;

	/// <summary>
	/// Low-pass filtered accelerometer X, kept between frames.
	/// </summary>
	float mAccelX;

	// ---------------------------- bounce --------------------------

	Vector3 mVelocity;
	/// <summary>
	/// Y of the current unit's launch position; the unit is clamped to it on each floor hit.
	/// </summary>
	float mFloorHeight;
	/// <summary>
	/// Speed below which a grounded unit counts as at rest, so the loop moves on.
	/// </summary>
	float mSleepThreshold;
	float mBounceCoeff;
	float mGravity;

	/// <summary>
	/// Index in mUnits of the next unit to launch; wraps to 0 after the last.
	/// </summary>
	int mBounceIndex;
	/// <summary>
	/// Ticks of rest before each pass over mUnits; mTweenDelay counts down from it in FixedUpdate.
	/// </summary>
	int mTweenDelayOrigin;
	int mTweenDelay;

	/// <summary>
	/// Unit currently bouncing; null stops the loop.
	/// </summary>
	sUnit mUnitToTween;

	// ------------------------ end of bounce ------------------------

	void Awake ()
	{
		// The menu stays hidden until a screen method activates it.
		mMenuParent.SetActive(false);

		// Example: a 768 x 1024 screen gives 0.75 / 0.5633803 ≈ 1.33, so ratio-scaled sizes shrink
		// by about a quarter.
		mRatioFactor = (float)Screen.width / (float)Screen.height / 0.5633803f;
		Debug.Log("mRatioFactor " + mRatioFactor);

		mUnits = new System.Collections.Generic.List<sUnit>();
		mStaticUnits = new System.Collections.Generic.List<sUnit>();

		mShadowsHalfSize = 0f;
		mStaticShadowsHalfSize = 0f;

		mUnitToTween = null;

		// for bounce
		mSleepThreshold = 50f;
		// Each floor hit keeps 53% of the velocity, so bounces shrink until the speed falls under
		// mSleepThreshold.
		mBounceCoeff = 0.53f;
		// Replaced by each screen that starts the bounce loop.
		mTweenDelayOrigin = 0;
		mTweenDelay = 0;
	}

	void Start ()
	{
		// Full-screen quad centred at z 2, made once. Parenting it to mMenuParent makes it show
		// and hide with the menu.
		mBackground = mGame.genMesh(Screen.width, Screen.height, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 2f), -1);
		// The same details() test picks the material here and in every later colour write, so
		// colours land on the material in use.
		if (mData.details() != Data.E_Details.None)
			mBackground.renderer.material = mGame.mBackgroundMat;
		else
			mBackground.renderer.material = mGame.mBackgroundNoneMat;
		mBackground.transform.parent = mMenuParent.transform;
	}

	void Update ()
	{
		// All menu animation in Update runs only while the game is paused; a blend started while
		// unpaused waits until then.
		if (!mGame.mPause)
			return;

		// Exponential smoothing with 10% weight on the new reading: a steady reading of 1 starting
		// from 0 gives 0.1, 0.19, 0.271 over three frames.
		mAccelX = Input.acceleration.x * 0.1f + mAccelX * 0.9f;
		
		// update shadows
		updateShadowInclination(mAccelX);
		
		// bacground change
		if (mBcgAnimTicksLeft > 0)
		{
			// One precomputed step per frame, so after duration frames the colour reaches the
			// blend target up to float rounding.
			mBcgAnimTicksLeft--;
			mBcgColorCurrent += mBcgColorSteps;
			if (mData.details() != Data.E_Details.None)
				mGame.mBackgroundMat.SetColor("_BcgColor", mBcgColorCurrent);
			else
				mGame.mBackgroundNoneMat.SetColor("_BcgColor", mBcgColorCurrent);
		}
	}

	void FixedUpdate ()
	{
		// Idle when no unit is set. While a delay is pending it only counts down, so a delay of 60
		// skips 60 fixed steps.
		if (mUnitToTween == null || 0 < mTweenDelay)
		{
			if (0 < mTweenDelay)
				mTweenDelay--;
			return;
		}

		// Gravity acts while the unit is airborne or still fast; once it is on the floor and slow,
		// gravity stops so it can settle.
		if (mVelocity.magnitude > mSleepThreshold || mUnitToTween.mUnitGO.transform.position.y > mFloorHeight)
			mVelocity.y += this.mGravity * Time.fixedDeltaTime;
            
		mUnitToTween.mUnitGO.transform.position += mVelocity * Time.fixedDeltaTime;
		// The shadow moves by the same velocity scaled by mCellShadowSizeScale, keeping its offset
		// proportional to the unit's.
		mUnitToTween.mShadowGO.transform.position += mVelocity * Time.fixedDeltaTime * mGame.mCellShadowSizeScale;
		
		// On reaching the floor, unit and scaled shadow snap back to floor height, so overshoot
		// from a large step does not build up.
		if (mUnitToTween.mUnitGO.transform.position.y <= mFloorHeight)
		{
			Vector3 pos = mUnitToTween.mUnitGO.transform.position;
			pos.y = mFloorHeight;
			mUnitToTween.mUnitGO.transform.position = pos;
				
			pos = mUnitToTween.mShadowGO.transform.position;
			pos.y = mFloorHeight * mGame.mCellShadowSizeScale;
			mUnitToTween.mShadowGO.transform.position = pos;
				
			// Reflect and damp: falling at -400 becomes rising at 212 with the 0.53 coefficient.
			mVelocity.y = -mVelocity.y;
			mVelocity *= mBounceCoeff;
		}
		
		// Only a slow unit resting on the floor ends its turn. The next unit starts at once,
		// unless the index wrapped to 0 and a delay was loaded.
		if (mVelocity.magnitude < mSleepThreshold)
		{
			if (mUnitToTween.mUnitGO.transform.position.y <= mFloorHeight)
				nextUnitBounceTween();
		}
	}

	// -------------------------- additional methods --------------------

	void updateShadowInclination(float inclination)
	{
		foreach (sUnit unit in mUnits)
		{
			// Null units or shadows are skipped rather than failing the pass.
			if (unit == null || unit.mShadowGO == null)
				continue;
			ShadowUnit.UpdateShadow(unit.mShadowGO, inclination, mShadowsHalfSize * mGame.mCellShadowSizeScale * 0.5f, mGame.mCellShadowSizeScale);
		}
		
		foreach (sUnit unit in mStaticUnits)
		{
			if (unit == null || unit.mShadowGO == null)
				continue;
			// Static units use their own half size, so logo shadows can differ from bouncing ones.
			ShadowUnit.UpdateShadow(unit.mShadowGO, inclination, mStaticShadowsHalfSize * mGame.mCellShadowSizeScale * 0.5f, mGame.mCellShadowSizeScale);
		}
	}

	/// <summary>
	/// Frames left in the current background blend; 0 means no blend is running.
	/// </summary>
	public int mBcgAnimTicksLeft;
	Color mBcgColorCurrent;
	/// <summary>
	/// Per-frame colour change, channel by channel including alpha.
	/// </summary>
	Color mBcgColorSteps;
	GameObject mBackground;

	/// <summary>
	/// Starts a linear blend and shows fromColor at once; Update then adds one step per frame.
	/// Black to white over 30 frames adds about 0.0333 per channel each frame. With duration 0,
	/// Update never steps, so only fromColor is shown.
	/// </summary>
	void blendBcg(Color fromColor, Color toColor, int duration)
	{
		mBcgAnimTicksLeft = duration;
		float coef = 1f / duration;
		mBcgColorSteps = new Color((toColor.r - fromColor.r) * coef, (toColor.g - fromColor.g) * coef, (toColor.b - fromColor.b) * coef, (toColor.a - fromColor.a) * coef);
		mBcgColorCurrent = fromColor;
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mBcgColorCurrent);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mBcgColorCurrent);
	}

	/// <summary>
	/// Starts the loop at the first unit, which also loads the start delay. mUnits must not be
	/// empty, since nextUnitBounceTween indexes into it.
	/// </summary>
	void resetBounceTween()
	{
		mBounceIndex = 0;
		nextUnitBounceTween();
	}
    
	/// <summary>
	/// Launches the unit at mBounceIndex upward and advances the index. Gravity and launch speed
	/// scale with Screen.width. At width 640, gravity is -1500 and launch speed 380, and
	/// mSleepThreshold is -floor(-1500 / 60) = 25, one 60 Hz step of gravity.
	/// </summary>
	void nextUnitBounceTween()
	{
		this.mGravity = Screen.width * -2.34375f;
		mSleepThreshold = -Mathf.Floor(this.mGravity * (1f / 60f));
            
		float start = Screen.width * 0.59375f;
		mVelocity = new Vector3(0f, start, 0f);
		mUnitToTween = mUnits[mBounceIndex];
		// The floor is the unit's current y, so it lands where it was launched from.
		mFloorHeight = mUnitToTween.mUnitGO.transform.position.y;

		// A delay is loaded only at the start of each pass, giving a rest between rounds rather
		// than between units.
		if (0 == mBounceIndex)
			mTweenDelay = mTweenDelayOrigin;
		
		mBounceIndex++;
		if (mBounceIndex >= mUnits.Count)
			mBounceIndex = 0;
	}

	/// <summary>
	/// Destroys each unit's body, shadow and header objects after mGame.ClearGO, then empties both
	/// lists. The screen methods that spawn units call it first so screens do not share units.
	/// </summary>
	void clean()
	{
		// Cleared first so FixedUpdate stops touching objects about to be destroyed.
		mUnitToTween = null;

		foreach (sUnit unit in mUnits)
		{
			mGame.ClearGO(unit.mUnitGO);
			GameObject.Destroy(unit.mUnitGO);
			mGame.ClearGO(unit.mShadowGO);
			GameObject.Destroy(unit.mShadowGO);
			mGame.ClearGO(unit.mHeaderGO);
			GameObject.Destroy(unit.mHeaderGO);
		}
		mUnits.RemoveRange(0, mUnits.Count);

		foreach (sUnit unit in mStaticUnits)
		{
			mGame.ClearGO(unit.mUnitGO);
			GameObject.Destroy(unit.mUnitGO);
			mGame.ClearGO(unit.mShadowGO);
			GameObject.Destroy(unit.mShadowGO);
			mGame.ClearGO(unit.mHeaderGO);
			GameObject.Destroy(unit.mHeaderGO);
		}
		mStaticUnits.RemoveRange(0, mStaticUnits.Count);
	}

	// ------------------------------ public methods ---------------

	public void Pause()
	{
		// Sets the pause colour at once, without a blend.
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Pause]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Pause]);
		clean();

		// At width 640 the bouncing shadows get half size 20.
		mShadowsHalfSize = Screen.width * 0.03125f;
		
		// Three units across the centre at ±0.08125 of the width; list order makes the bounce run
		// left, right, then centre.
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f - Screen.width * 0.08125f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 2));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + Screen.width * 0.08125f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 1));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 0));

		// 60 ticks of rest before each round of three bounces.
		mTweenDelayOrigin = 60;
		resetBounceTween();

		mMenuParent.SetActive(true);
	}

	public void GameOver()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.GameOver]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.GameOver]);
		clean();
		
		// One static unit and no bouncing ones, so the loop stays stopped after clean. At width
		// 640 and ratio factor 1 the half size is 80.
		mStaticShadowsHalfSize = Screen.width * 0.125f / mRatioFactor;

		float x = Screen.width * 0.3950f;
		mStaticUnits.Add(mGame.genMenuUnit(new Vector3(x, Screen.height * 0.17708333f, 0f), mStaticShadowsHalfSize, 1));

		mMenuParent.SetActive(true);
	}

	public void Settings()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Settings]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Settings]);
		// Same layout and timing as Pause, with the Settings colour.
		clean();
		
		mShadowsHalfSize = Screen.width * 0.03125f;
		
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f - Screen.width * 0.08125f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 2));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + Screen.width * 0.08125f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 1));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f, Screen.height * 0.17708333f, 0f), mShadowsHalfSize, 0));

		mTweenDelayOrigin = 60;
		resetBounceTween();

		mMenuParent.SetActive(true);
	}

	public void Premium()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Premium]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Premium]);
		clean();
		
		// One bouncing unit with a grey shadow. With a single unit, each round is that unit's
		// bounce after a 150-tick rest.
		mShadowsHalfSize = Screen.width * 0.0375f / mRatioFactor;
		
		// The x offset is 0.06852248 of 0.7296875 / mRatioFactor * Screen.width. At width 640 and
		// factor 1 that is about 467 * 0.0685, roughly 32 px right of centre.
		sUnit unit = mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + 0.06852248f * (0.7296875f / mRatioFactor * Screen.width), Screen.height * 0.10729167f, -0.01f), mShadowsHalfSize, 0);
		unit.mShadowGO.renderer.material.color = new Color(0.77f, 0.77f, 0.77f);
		mUnits.Add(unit);
		
		mStaticShadowsHalfSize = Screen.width * 0.021875f / mRatioFactor;
		
		// Logo shadow points are fractions of the logo sprite's screen rect: x on a 0..548 grid
		// over its width, y on a 0..151 grid over its height. With a 274 x 75.5 rect, point (52,
		// 128) lands at rect.x + 26, rect.y + 64.
		Rect pBounds = mPLogo.GetScreenRect();
		float kWidth = pBounds.width;
		float kHeight = pBounds.height;
		
		float p1 = 1f / 548f;
		float p2 = 1f / 151f;
		
		// Each call adds one shadow-only static unit, 29 points in all.
		genLogoUnit(new Vector3(pBounds.x + 52f * p1 * kWidth, pBounds.y + 128f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 22f * p1 * kWidth, pBounds.y + 109f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 31f * p1 * kWidth, pBounds.y + 83f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 35f * p1 * kWidth, pBounds.y + 56f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 43f * p1 * kWidth, pBounds.y + 31f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 67f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 83f * p1 * kWidth, pBounds.y + 24f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 114f * p1 * kWidth, pBounds.y + 33f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 131f * p1 * kWidth, pBounds.y + 34f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 28f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 53f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 153f * p1 * kWidth, pBounds.y + 107f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 106f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 216f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 244f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 295f * p1 * kWidth, pBounds.y + 54f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 295f * p1 * kWidth, pBounds.y + 80f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 251f * p1 * kWidth, pBounds.y + 108f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 278f * p1 * kWidth, pBounds.y + 107f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 339f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 340f * p1 * kWidth, pBounds.y + 55f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 340f * p1 * kWidth, pBounds.y + 81f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 342f * p1 * kWidth, pBounds.y + 108f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 376f * p1 * kWidth, pBounds.y + 31f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 403f * p1 * kWidth, pBounds.y + 32f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 430f * p1 * kWidth, pBounds.y + 33f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 467f * p1 * kWidth, pBounds.y + 37f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 491f * p1 * kWidth, pBounds.y + 34f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 518f * p1 * kWidth, pBounds.y + 32f * p2 * kHeight));
		
		// 150 ticks of rest between bounces of the single unit.
		mTweenDelayOrigin = 150;
		resetBounceTween();
		
		mMenuParent.SetActive(true);
	}

	public void Credits()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Credits]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Credits]);
		clean();
		
		mShadowsHalfSize = Screen.width * 0.03125f;
		
		// Same three-unit bounce as Pause, lowered to 0.125 of the height.
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f - Screen.width * 0.08125f, Screen.height * 0.125f, 0f), mShadowsHalfSize, 2));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + Screen.width * 0.08125f, Screen.height * 0.125f, 0f), mShadowsHalfSize, 1));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f, Screen.height * 0.125f, 0f), mShadowsHalfSize, 0));

		mTweenDelayOrigin = 60;
		resetBounceTween();

		mMenuParent.SetActive(true);
	}

	public void Splash()
	{
		// Blends from black over 30 frames; clean leaves no units, so only the background
		// animates.
		blendBcg(Color.black, mMenuColors[(int)E_MenuColors.Splash], 30);
		clean();
		
		mMenuParent.SetActive(true);
	}

	public void SplashToMain()
	{
		// Only starts a 30-frame blend to the main menu colour; units and visibility stay as they
		// are.
		blendBcg(mMenuColors[(int)E_MenuColors.Splash], mMenuColors[(int)E_MenuColors.MainMenu], 30);
	}

	public void MailSend()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Mail]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.Mail]);
		clean();
		
		mShadowsHalfSize = Screen.width * 0.03125f;
		
		// Same three-unit layout as Pause at 0.119791664 of the height.
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f - Screen.width * 0.08125f, Screen.height * 0.119791664f, 0f), mShadowsHalfSize, 2));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + Screen.width * 0.08125f, Screen.height * 0.119791664f, 0f), mShadowsHalfSize, 1));
		mUnits.Add(mGame.genMenuUnit(new Vector3(Screen.width * 0.5f, Screen.height * 0.119791664f, 0f), mShadowsHalfSize, 0));
		
		mTweenDelayOrigin = 60;
		resetBounceTween();
		
		mMenuParent.SetActive(true);
	}

	public void MainMenu()
	{
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.MainMenu]);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mMenuColors[(int)E_MenuColors.MainMenu]);
		clean();

		// The bouncing unit's size follows the aspect ratio: at width 640 and factor 1 the half
		// size is 35.
		mShadowsHalfSize = Screen.width * 0.0546875f / mRatioFactor;
		sUnit unit = mGame.genMenuUnit(new Vector3(Screen.width * 0.5f + 0.10706638f * (0.7296875f / mRatioFactor * Screen.width), Screen.height * 0.140625f, -0.01f), mShadowsHalfSize, 0);
		unit.mShadowGO.renderer.material.color = new Color(0.77f, 0.77f, 0.77f);
		mUnits.Add(unit);
		
		mStaticShadowsHalfSize = Screen.width * 0.03125f / mRatioFactor;
		
		const float shift = 51f;
		// Column x is the centre minus half of 0.5234375 / mRatioFactor of the width, plus 51
		// scaled by Screen.height / 1136. At 640 x 1136 with factor 1 this gives 320 - 167.5 + 51
		// = 203.5.
		float x = Screen.width * 0.500f - 0.5234375f / mRatioFactor * 0.5f * Screen.width + shift * (Screen.height / 1136f);
		mStaticUnits.Add(mGame.genMenuUnit(new Vector3(x, Screen.height * 0.38125f, 0f), mStaticShadowsHalfSize, 0));
		// Premium adds two more static units in the same column, each 0.09375 of the height
		// higher.
		if (mData.isPremium()) 
		{
			mStaticUnits.Add(mGame.genMenuUnit(new Vector3(x, Screen.height * 0.47500f, 0f), mStaticShadowsHalfSize, 1));
			mStaticUnits.Add(mGame.genMenuUnit(new Vector3(x, Screen.height * 0.56875f, 0f), mStaticShadowsHalfSize, 2));
		}
		
		// Same 29 shadow points as Premium, fitted to the main menu logo sprite's rect instead.
		Rect pBounds = mMMLogo.GetScreenRect();
		float kWidth = pBounds.width;
		float kHeight = pBounds.height;
		
		float p1 = 1f / 548f;
		float p2 = 1f / 151f;
		
		genLogoUnit(new Vector3(pBounds.x + 52f * p1 * kWidth, pBounds.y + 128f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 22f * p1 * kWidth, pBounds.y + 109f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 31f * p1 * kWidth, pBounds.y + 83f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 35f * p1 * kWidth, pBounds.y + 56f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 43f * p1 * kWidth, pBounds.y + 31f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 67f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 83f * p1 * kWidth, pBounds.y + 24f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 114f * p1 * kWidth, pBounds.y + 33f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 131f * p1 * kWidth, pBounds.y + 34f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 28f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 53f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 153f * p1 * kWidth, pBounds.y + 107f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 179f * p1 * kWidth, pBounds.y + 106f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 216f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 244f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 295f * p1 * kWidth, pBounds.y + 54f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 295f * p1 * kWidth, pBounds.y + 80f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 251f * p1 * kWidth, pBounds.y + 108f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 278f * p1 * kWidth, pBounds.y + 107f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 339f * p1 * kWidth, pBounds.y + 30f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 340f * p1 * kWidth, pBounds.y + 55f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 340f * p1 * kWidth, pBounds.y + 81f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 342f * p1 * kWidth, pBounds.y + 108f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 376f * p1 * kWidth, pBounds.y + 31f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 403f * p1 * kWidth, pBounds.y + 32f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 430f * p1 * kWidth, pBounds.y + 33f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 467f * p1 * kWidth, pBounds.y + 37f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 491f * p1 * kWidth, pBounds.y + 34f * p2 * kHeight));
		genLogoUnit(new Vector3(pBounds.x + 518f * p1 * kWidth, pBounds.y + 32f * p2 * kHeight));

		mTweenDelayOrigin = 150;
		resetBounceTween();
		
		mMenuParent.SetActive(true);
	}

	public void Hide()
	{
		mMenuParent.SetActive(false);

		// Hiding also sets the background to mGame.mShadowColor.
		if (mData.details() != Data.E_Details.None)
			mGame.mBackgroundMat.SetColor("_BcgColor", mGame.mShadowColor);
		else
			mGame.mBackgroundNoneMat.SetColor("_BcgColor", mGame.mShadowColor);
	}

	/// <summary>
	/// Spawns a unit at pivot with the static half size and disables the renderers of its body,
	/// header and four out pieces, leaving the shadow visible. It is stored as static, so it tilts
	/// but never bounces.
	/// </summary>
	void genLogoUnit(Vector3 pivot)
	{
		sUnit unit = mGame.genMenuUnit(pivot, mStaticShadowsHalfSize, 0);
		unit.mUnitGO.renderer.enabled = false;
		unit.mHeaderGO.renderer.enabled = false;
		unit.mOutTopGO.renderer.enabled = false;
		unit.mOutRightGO.renderer.enabled = false;
		unit.mOutBottomGO.renderer.enabled = false;
		unit.mOutLeftGO.renderer.enabled = false;
		mStaticUnits.Add(unit);
	}
}
