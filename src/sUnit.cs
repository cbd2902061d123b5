/*
 * Mutable record with only public fields and no methods or constructor; other code reads and
 * writes these fields directly, so each initializer below is the state a fresh instance starts in.
 */
using UnityEngine;

public class sUnit {
	public GameObject mUnitGO = null;
	public int mI = 0;
	public int mJ = 0;
	public bool mMatchFound = false;
	public bool mShapeMatchFound = false;
	/// <summary>
	/// Starts at -1, which can never be a zero-based array index, until some caller assigns a real
	/// value.
	/// </summary>
	public int mColorIndex = -1;
	public bool mMissing = false;
	/// <summary>
	/// This class never decrements or resets this counter or the falling one, so callers must
	/// restore them before reusing an instance.
	/// </summary>
	public int mMissingTicksLeft = 18;
	public Vector3 mMissingPivot = Vector3.zero;
	public Vector3 mMissingLocalScale = new Vector3();
	public Vector3 mMissingLocalScaleUnitShadow = new Vector3();
	public Vector3 mMissingShadowDiff = new Vector3();
	public bool mFallRequest = false;
	public bool mFalling = false;
	public int mFallingTicksLeft = 10;
	public bool mCanFall = false;
	public GameObject mHeaderGO = null;
	public GameObject mMissingGO = null;
	public float mHeaderAlpha = 0.5f;
	public bool mHeaderAnim = false;
	public bool mOutVisible = true;
	
	public GameObject mOutTopGO = null;
	public GameObject mOutRightGO = null;
	public GameObject mOutBottomGO = null;
	public GameObject mOutLeftGO = null;
	
	public GameObject mShadowGO = null;
}
