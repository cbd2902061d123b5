/*
 * Turns button presses and first-finger touch gestures into one-frame action flags for left,
 * right, rotate, fall, reset and pause. Tick must run once per frame: it clears every flag, then
 * sets flags from button-down events and from the touch's phase. Touch state (tap, swipe, start
 * and last positions) carries across frames. Clear drops the flags without reading input.
 */
using UnityEngine;
public class GameInput
{

	/// <summary>
	/// Drag thresholds in screen pixels, set from outside: mSideSize per horizontal step, mFallSize
	/// for a downward fall.
	/// </summary>
	public float	mSideSize;
	public float	mFallSize ;

	public bool 		mSwiping;
	bool 				mTapBegan;
	Vector2 			mTouchBeganPos;
	Vector2 			mTouchLastPos;

	public bool 		mIsLeft;
	public bool 		mIsRight;
	public bool 		mIsRotate;
	public bool 		mIsFall;
	public bool 		mIsReset;
	public bool 		mIsPause;
	

	public void Tick() {
		mIsLeft 	= false;
		mIsRight 	= false;
		mIsRotate 	= false;
		mIsFall 	= false;
		mIsReset 	= false;
		mIsPause 	= false;

		if (Input.GetButtonDown("Reset")) {
			mIsReset 	= true;
		}

		if (Input.GetButtonDown("Pause")) {
			mIsPause 	= true;
		}

		if (Input.GetButtonDown("Fire1")) {
			mIsLeft 	= true;
		}

		if (Input.GetButtonDown("Fire2")) {
			mIsRight 	= true;
		}

		if (Input.GetButtonDown("Fire3")) {
			mIsRotate 	= true;
		}

		if (Input.GetButtonDown("Jump")) {
			mIsFall 	= true;
		}

		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];

			switch (touch.phase) {
				case TouchPhase.Began:
					mTapBegan 		= true;
					mSwiping 		= true;
					mTouchBeganPos 	= touch.position;
					mTouchLastPos	= mTouchBeganPos ;
				break;
				case TouchPhase.Moved:
				if( mTapBegan ){
					Vector2 tmp  = touch.position - mTouchBeganPos ;
					float dis = tmp.magnitude ;
					// A touch stops counting as a tap once it strays more than 0.75 of mSideSize
					// from its start, e.g. 30 px when mSideSize is 40.
					if( dis > mSideSize*0.75f ){
						mTapBegan = false;
					}
				}
				
				
				
				if( mSwiping ){
					// Measured from the last step point, which moves on each step, so a long drag
					// yields one step per mSideSize travelled.
					Vector2 tmp  = touch.position - mTouchLastPos ;
					if( tmp.x < -mSideSize ){
						mIsLeft = true ;
						mTouchLastPos = touch.position;						
					}
					if( tmp.x > mSideSize ){
						mIsRight = true ;
						mTouchLastPos = touch.position;						
					}
					if( tmp.y < -mFallSize ){
						mIsFall = true;
						// Swiping ends here, so each touch can trigger at most one fall.
						mSwiping = false ;
						mTouchLastPos = touch.position;
					}
				}
				break;
				case TouchPhase.Ended:
					Debug.Log(touch.position);
					if( mTapBegan ){
						mIsRotate = true;
					}
					mTapBegan = false;
					mSwiping = false;
				break;
			}

		}
	}

	public void Clear() {
		mIsLeft 	= false;
		mIsRight 	= false;
		mIsRotate 	= false;
		mIsFall 	= false;
		mIsReset 	= false;
		mIsPause	= false	;
	}
}
