/*
 * Runs a falling-cube match game on an 8 by 10 board, one phase per frame from Update.
 * modeSelected sets the palette and calls reset, which clears the board and deals a three-cube
 * piece; movePiece steers it until dropPiece lands each cube in its column and queues it in
 * mFallingUnits. tickFalling eases those cubes into their cells, then findMatches marks cleared
 * cubes into mMissingUnits, and tickMissing shrinks them, scores them and compacts the columns,
 * which can start new falls and chains. mBoard, the two unit lists and mPiece are the shared
 * state, and the board is only read for matches once every fall has ended. Start must run before
 * reset, since reset clears mInput, which Start creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public GUIManager mGUIManager;
	public Data mData;
	public AudioManager mAudioManager;
	public PlayGamesService mPlayGamesService;
	public Tutorial mTutorial;

	public E_GameModes mGameMode;
	public bool mGameOver;
	public bool mPause;
	public GameObject mGameParent;

	public Material mBackgroundMat;
	public Material mBackgroundNoneMat;
	public Material mUnitMat;
	public Material mShadowMat;
	public Material mTrailMat;
	public Material mGridMat;
	public Color[] mColors;
	public Color mShadowColor;
	public float mCellShadowSizeScale;

	// The board: 8 columns, 10 rows counted from its top, at the bottom of the screen.
	const int I_SIZE = 8;
	const int J_SIZE = 10;
	/// <summary>
	/// Hundred mode ends after this many pieces have been dropped.
	/// </summary>
	const int PIECE_LIMIT = 100;
	/// <summary>
	/// Seconds a piece may hover in Hardest mode before it drops by itself.
	/// </summary>
	const float SPRINT_DROP_TIME = 2f;

	static string[] gModeTitles = new string[]{"Classic", "Sprint", "Rows", "Hundred"};

	float mCellSize;
	float mCellHalfSize;
	Color[] mPalette;
	GameInput mInput;
	sUnit[,] mBoard;

	// The piece hovers above the board at column mPieceI; rotations 0 and 2 lie flat across
	// mPieceI-1..mPieceI+1, 1 and 3 stand in column mPieceI, 2 and 3 reverse the colour order.
	sUnit[] mPiece;
	int mPieceI;
	int mPieceRot;
	float mPieceTime;
	int mPieceCount;
	int mScore;

	List<sUnit> mFallingUnits = new List<sUnit>();
	List<sUnit> mMissingUnits = new List<sUnit>();
	List<FallTrail> mTrails = new List<FallTrail>();

	void Awake()
	{
		mBoard = new sUnit[I_SIZE, J_SIZE];
		mPalette = mColors;
	}

	void Start()
	{
		// On a 640-pixel-wide screen a cell is 80 pixels and a half cell 40; a fall swipe must
		// cover two cells (160).
		mCellSize = Screen.width / (float)I_SIZE;
		mCellHalfSize = mCellSize * 0.5f;

		mInput = new GameInput();
		mInput.mSideSize = mCellSize;
		mInput.mFallSize = mCellSize * 2f;

		GridTexture gridTexture = GetComponent("GridTexture") as GridTexture;
		// The quad is centred at half the screen size with y negated, so it spans x 0..width and y
		// -height..0, the same space cellPosition uses.
		GameObject grid = genMesh(Screen.width, Screen.height, new Vector3(Screen.width * 0.5f, -Screen.height * 0.5f, 1.6f), -1);
		grid.renderer.material = mGridMat;
		grid.renderer.material.mainTexture = gridTexture.getGridTexture(mCellSize, I_SIZE, J_SIZE);
		grid.transform.parent = mGameParent.transform;
		gridTexture.genGridAtBottom(mUnitMat, mGameParent, mCellSize, I_SIZE, J_SIZE);
	}

	void Update()
	{
		if (mPause || mGameOver || !mGUIManager.isGameScreen())
			return;

		mInput.Tick();
		if (mInput.mIsPause)
		{
			mGUIManager.pauseGame();
			return;
		}
		if (mInput.mIsReset)
		{
			mGUIManager.restartGame();
			return;
		}

		// Iterates a copy because finished trails are removed from mTrails inside the loop.
		foreach (FallTrail trail in mTrails.ToArray())
		{
			if (trail.Tick())
			{
				ClearGO(trail.mGameObject);
				Destroy(trail.mGameObject);
				mTrails.Remove(trail);
			}
		}

		// The else-if chain runs at most one phase a frame, so the piece is neither dealt nor
		// steered while cubes fall or shrink.
		if (mFallingUnits.Count > 0)
		{
			tickFalling();
		}
		else if (mMissingUnits.Count > 0)
		{
			tickMissing();
		}
		else if (mPiece == null)
		{
			// The limit is checked only when the board has settled, so matches made by the last
			// piece still score before the game ends.
			if (mGameMode == E_GameModes.Hundred && mPieceCount >= PIECE_LIMIT)
				gameOver();
			else
				newPiece();
		}
		else
		{
			movePiece();
		}
	}

	// ---------------------------- public methods ----------------------------

	public static void setColorToGO(Color color, GameObject go)
	{
		MeshFilter meshFilter = go.GetComponent("MeshFilter") as MeshFilter;
		Color[] colors = new Color[meshFilter.mesh.vertices.Length];
		for (int k = 0; k < colors.Length; k++)
			colors[k] = color;
		meshFilter.mesh.colors = colors;
	}

	/// <summary>
	/// Unlike setColorToGO it reuses the mesh's existing colour array, so on a mesh without vertex
	/// colours it changes nothing.
	/// </summary>
	public static void updateColorToGO(Color color, GameObject go)
	{
		MeshFilter meshFilter = go.GetComponent("MeshFilter") as MeshFilter;
		Color[] colors = meshFilter.mesh.colors;
		for (int k = 0; k < colors.Length; k++)
			colors[k] = color;
		meshFilter.mesh.colors = colors;
	}

	/// <summary>
	/// A width by height quad centred at position; layer -1 keeps the default layer.
	/// </summary>
	public GameObject genMesh(float width, float height, Vector3 position, int layer)
	{
		GameObject go = BaseUnit.CreatePlaneCenter();
		MeshFilter meshFilter = go.GetComponent("MeshFilter") as MeshFilter;
		// The quad's vertices are scaled rather than its transform, so localScale stays at its
		// start value and tickMissing can scale from it.
		Vector3[] vertices = meshFilter.mesh.vertices;
		for (int k = 0; k < vertices.Length; k++)
		{
			vertices[k].x *= width;
			vertices[k].y *= height;
		}
		meshFilter.mesh.vertices = vertices;

		go.transform.position = position;
		if (layer != -1)
			go.layer = layer;
		return go;
	}

	/// <summary>
	/// One cube: body, header and four outlines (children of the body), and its shadow, which
	/// stands in shadow space at the cube's position times mCellShadowSizeScale.
	/// </summary>
	public sUnit genMenuUnit(Vector3 position, float halfSize, int colorIndex)
	{
		sUnit unit = new sUnit();
		float size = halfSize * 2f;
		unit.mColorIndex = colorIndex;

		unit.mUnitGO = genMesh(size, size, position, -1);
		unit.mUnitGO.renderer.material = mUnitMat;
		setColorToGO(mPalette[colorIndex], unit.mUnitGO);

		// Parts are placed in world space at the body's position plus an offset and then parented,
		// so they follow the body when moveUnit moves it; the z offsets layer the header and
		// outlines apart from the body.
		unit.mHeaderGO = genPart(unit, size, size * 0.25f, new Vector3(0f, halfSize * 0.75f, -0.01f), new Color(1f, 1f, 1f, unit.mHeaderAlpha));
		Color outColor = new Color(0f, 0f, 0f, 0.3f);
		unit.mOutTopGO = genPart(unit, size, 1f, new Vector3(0f, halfSize, -0.02f), outColor);
		unit.mOutRightGO = genPart(unit, 1f, size, new Vector3(halfSize, 0f, -0.02f), outColor);
		unit.mOutBottomGO = genPart(unit, size, 1f, new Vector3(0f, -halfSize, -0.02f), outColor);
		unit.mOutLeftGO = genPart(unit, 1f, size, new Vector3(-halfSize, 0f, -0.02f), outColor);

		unit.mShadowGO = genMesh(size, size, position * mCellShadowSizeScale, -1);
		unit.mShadowGO.renderer.material = mShadowMat;
		setColorToGO(mShadowColor, unit.mShadowGO);

		return unit;
	}

	public void ClearGO(GameObject go)
	{
		MeshFilter meshFilter = go.GetComponent("MeshFilter") as MeshFilter;
		Destroy(meshFilter.mesh);
		Destroy(go.renderer.material);
	}

	/// <summary>
	/// With force the pause is set and the board shows only while not paused; without it the
	/// pause flips.
	/// </summary>
	public void Pause(bool force, bool pause)
	{
		if (force)
		{
			// Only the forced path shows or hides the board; a plain toggle leaves mGameParent as
			// it is.
			mPause = pause;
			mGameParent.SetActive(!mPause);
		}
		else
		{
			mPause = !mPause;
		}
	}

	public void modeSelected(E_GameModes mode)
	{
		mGameMode = mode;
		mGameParent.SetActive(true);
		mGUIManager.mModeTitleStr = gModeTitles[(int)mode];
		// PlayerPrefs.GetInt answers 0 for a key never written, so a mode not yet played shows a
		// best of 0.
		mGUIManager.mBestScoreStr = PlayerPrefs.GetInt(bestScoreKey()).ToString();

		// Each mode has its own palette: the scene colours turned by a quarter of the hue circle
		// per mode.
		mPalette = new Color[mColors.Length];
		for (int k = 0; k < mColors.Length; k++)
		{
			// The turn is the mode's enum value times 90 degrees: value 0 passes 0, value 2 passes
			// 180.
			Vector3 rgb = ColorsHue.ShiftRGB(new Vector3(mColors[k].r, mColors[k].g, mColors[k].b), (int)mode * 90f);
			mPalette[k] = new Color(rgb.x, rgb.y, rgb.z, mColors[k].a);
		}

		reset();

		if ((mode == E_GameModes.Classic && mData.isClassicTutorial()) || (mode == E_GameModes.Shapes && mData.isShapesTutorial()))
			mTutorial.StartTutorial(mode);
	}

	public void reset()
	{
		for (int i = 0; i < I_SIZE; i++)
		{
			for (int j = 0; j < J_SIZE; j++)
			{
				if (mBoard[i, j] != null)
					destroyUnit(mBoard[i, j]);
				mBoard[i, j] = null;
			}
		}
		// The piece's cubes are not on the board, so they are destroyed here; mPiece itself is
		// replaced by newPiece below.
		if (mPiece != null)
		{
			foreach (sUnit unit in mPiece)
				destroyUnit(unit);
		}
		foreach (FallTrail trail in mTrails)
		{
			ClearGO(trail.mGameObject);
			Destroy(trail.mGameObject);
		}
		mTrails.Clear();
		mFallingUnits.Clear();
		mMissingUnits.Clear();

		mScore = 0;
		mPieceCount = 0;
		mGUIManager.mFinalScoreStr = mScore.ToString();
		mGameOver = false;
		mPause = false;
		mInput.Clear();

		switch (mGameMode)
		{
			case E_GameModes.Classic:
				mAudioManager.PlayClassicMusic();
				break;
			case E_GameModes.Hardest:
				mAudioManager.PlayHardestMusic();
				break;
			case E_GameModes.Shapes:
				mAudioManager.PlayShapesMusic();
				break;
			case E_GameModes.Hundred:
				mAudioManager.PlayHundredMusic();
				break;
		}

		newPiece();
	}

	// ---------------------------- play ----------------------------

	void newPiece()
	{
		mPieceI = I_SIZE / 2;
		mPieceRot = 0;
		mPieceTime = 0f;
		mPiece = new sUnit[3];
		for (int k = 0; k < mPiece.Length; k++)
		{
			mPiece[k] = genMenuUnit(Vector3.zero, mCellHalfSize, Random.Range(0, mPalette.Length));
			mPiece[k].mUnitGO.transform.parent = mGameParent.transform;
			mPiece[k].mShadowGO.transform.parent = mGameParent.transform;
		}
		placePiece();
	}

	/// <summary>
	/// Puts the piece's cubes in their cells above the board: rows -1 (flat) or -3..-1 (standing).
	/// </summary>
	void placePiece()
	{
		for (int k = 0; k < mPiece.Length; k++)
		{
			// Rotations 2 and 3 walk the cubes in reverse. With mPieceI 4, rotation 0 puts cube 0
			// in column 3 and rotation 2 puts it in column 5; rotation 1 puts cube 0 at row -3,
			// the top.
			int step = mPieceRot < 2 ? k : 2 - k;
			sUnit unit = mPiece[k];
			unit.mI = mPieceRot % 2 == 0 ? mPieceI - 1 + step : mPieceI;
			unit.mJ = mPieceRot % 2 == 0 ? -1 : -3 + step;
			moveUnit(unit, cellPosition(unit.mI, unit.mJ));
		}
	}

	void movePiece()
	{
		// A flat piece reaches one column either side of mPieceI, a standing one none, so flat
		// pieces stay within columns 1..6 and standing ones within 0..7.
		int side = mPieceRot % 2 == 0 ? 1 : 0;
		if (mInput.mIsLeft && mPieceI - side > 0)
		{
			mPieceI--;
			placePiece();
			mAudioManager.MoveSound();
		}
		if (mInput.mIsRight && mPieceI + side < I_SIZE - 1)
		{
			mPieceI++;
			placePiece();
			mAudioManager.MoveSound();
		}
		if (mInput.mIsRotate)
		{
			mPieceRot = (mPieceRot + 1) % 4;
			side = mPieceRot % 2 == 0 ? 1 : 0;
			// Turning a standing piece in column 0 or 7 to flat pushes it in to column 1 or 6 so
			// its ends stay on the board.
			mPieceI = Mathf.Clamp(mPieceI, side, I_SIZE - 1 - side);
			placePiece();
			mAudioManager.RotateSound();
		}

		mPieceTime += Time.deltaTime;
		// Moves and rotation are applied first, so a move and a drop in the same frame land the
		// moved piece.
		if (mInput.mIsFall || (mGameMode == E_GameModes.Hardest && mPieceTime >= SPRINT_DROP_TIME))
			dropPiece();
	}

	/// <summary>
	/// Each cube comes to rest on its column's stack. A piece that does not fit in its columns
	/// ends the game.
	/// </summary>
	void dropPiece()
	{
		foreach (sUnit unit in mPiece)
		{
			// Columns fill from row 9 upward, so an empty row 0 means at least one free cell, and
			// an empty row 2 means the three free cells a standing piece needs.
			if (mBoard[unit.mI, mPieceRot % 2 == 0 ? 0 : 2] != null)
			{
				gameOver();
				return;
			}
		}

		// The lowest cube lands first, so a standing piece keeps its order.
		int trailJ = J_SIZE;
		// Row -1 holds the lowest cube, so it takes the lowest free cell first and a standing
		// piece keeps its colour order from top to bottom.
		for (int row = -1; row >= -3; row--)
		{
			foreach (sUnit unit in mPiece)
			{
				if (unit.mJ != row)
					continue;
				int j = J_SIZE - 1;
				while (mBoard[unit.mI, j] != null)
					j--;
				mBoard[unit.mI, j] = unit;
				unit.mJ = j;
				startFalling(unit);
				if (unit.mI == mPieceI)
					trailJ = System.Math.Min(trailJ, j);
			}
		}

		FallTrail fallTrail = new FallTrail();
		fallTrail.mTrailMat = mTrailMat;
		fallTrail.prepare(mPieceI, trailJ, J_SIZE, mPieceRot, mCellSize, mCellHalfSize);
		fallTrail.mGameObject.transform.parent = mGameParent.transform;
		mTrails.Add(fallTrail);

		mPiece = null;
		mPieceCount++;
		mAudioManager.FallSound();
	}

	void startFalling(sUnit unit)
	{
		unit.mFalling = true;
		unit.mFallingTicksLeft = 10;
		mFallingUnits.Add(unit);
	}

	void tickFalling()
	{
		foreach (sUnit unit in mFallingUnits.ToArray())
		{
			Vector3 position = unit.mUnitGO.transform.position;
			// Each tick covers 1/ticksLeft of the remaining distance, which is an even tenth of
			// the whole drop: the first tick moves 1/10, the tenth (ticksLeft 1) lands exactly on
			// the cell.
			moveUnit(unit, position + (cellPosition(unit.mI, unit.mJ) - position) * (1f / unit.mFallingTicksLeft));
			unit.mFallingTicksLeft--;
			if (unit.mFallingTicksLeft == 0)
			{
				unit.mFalling = false;
				mFallingUnits.Remove(unit);
			}
		}

		// Matches are looked for only once the last falling cube has landed, so a chain waits for
		// all its falls.
		if (mFallingUnits.Count == 0)
		{
			mAudioManager.PlaceSound();
			findMatches();
		}
	}

	/// <summary>
	/// Shapes clears full rows whatever their colours; the other modes clear every run of three
	/// or more cubes of one colour in a row or a column.
	/// </summary>
	void findMatches()
	{
		for (int j = 0; j < J_SIZE; j++)
		{
			bool full = true;
			for (int i = 0; i < I_SIZE; i++)
			{
				full = full && mBoard[i, j] != null;
				// Every cell starts a rightward and a downward triple; a run of four in columns
				// 2..5 is covered by the triples starting at 2 and 3, so every cube in it is
				// marked.
				if (mGameMode != E_GameModes.Shapes)
				{
					markRun(i, j, 1, 0);
					markRun(i, j, 0, 1);
				}
			}
			if (full && mGameMode == E_GameModes.Shapes)
			{
				for (int i = 0; i < I_SIZE; i++)
					mBoard[i, j].mShapeMatchFound = true;
			}
		}

		foreach (sUnit unit in mBoard)
		{
			if (unit != null && (unit.mMatchFound || unit.mShapeMatchFound))
			{
				unit.mMissing = true;
				unit.mMissingTicksLeft = 18;
				unit.mMissingLocalScale = unit.mUnitGO.transform.localScale;
				unit.mMissingLocalScaleUnitShadow = unit.mShadowGO.transform.localScale;
				mMissingUnits.Add(unit);
			}
		}
		if (mMissingUnits.Count > 0)
			mAudioManager.MatchSound();
	}

	void markRun(int i, int j, int di, int dj)
	{
		// Triples that would leave the board are skipped, so c is always a valid cell.
		if (i + 2 * di >= I_SIZE || j + 2 * dj >= J_SIZE)
			return;
		sUnit a = mBoard[i, j];
		sUnit b = mBoard[i + di, j + dj];
		sUnit c = mBoard[i + 2 * di, j + 2 * dj];
		if (a != null && b != null && c != null && a.mColorIndex == b.mColorIndex && b.mColorIndex == c.mColorIndex)
		{
			a.mMatchFound = true;
			b.mMatchFound = true;
			c.mMatchFound = true;
		}
	}

	/// <summary>
	/// Marked cubes shrink away, score one each, and the cubes above them fall; the landing is
	/// checked again, so matches chain.
	/// </summary>
	void tickMissing()
	{
		foreach (sUnit unit in mMissingUnits)
		{
			unit.mMissingTicksLeft--;
			float scale = unit.mMissingTicksLeft / 18f;
			unit.mUnitGO.transform.localScale = unit.mMissingLocalScale * scale;
			unit.mShadowGO.transform.localScale = unit.mMissingLocalScaleUnitShadow * scale;
		}
		// All missing cubes start at 18 ticks in the same findMatches call and count down
		// together, so the first one speaks for all; at 17 the scale is 17/18, at 0 the cubes are
		// gone.
		if (mMissingUnits[0].mMissingTicksLeft > 0)
			return;

		foreach (sUnit unit in mMissingUnits)
		{
			mBoard[unit.mI, unit.mJ] = null;
			destroyUnit(unit);
			mScore++;
		}
		mMissingUnits.Clear();
		mGUIManager.mFinalScoreStr = mScore.ToString();

		for (int i = 0; i < I_SIZE; i++)
		{
			// target walks up from the bottom row: with cubes left at rows 9 and 6 of a column,
			// the cube at 6 moves to 8 and falls.
			int target = J_SIZE - 1;
			for (int j = J_SIZE - 1; j >= 0; j--)
			{
				sUnit unit = mBoard[i, j];
				if (unit == null)
					continue;
				if (j != target)
				{
					mBoard[i, target] = unit;
					mBoard[i, j] = null;
					unit.mJ = target;
					startFalling(unit);
				}
				target--;
			}
		}
		// If no cube had to fall, findMatches runs at once so the game can carry on to the next
		// phase.
		if (mFallingUnits.Count == 0)
			findMatches();
	}

	/// <summary>
	/// Keeps the mode's best score, sends the score to the mode's leaderboard for premium
	/// players, and unlocks the mode's achievement on a new best.
	/// </summary>
	void gameOver()
	{
		mGameOver = true;

		// The stored best is read before it is overwritten, so newBest compares against the
		// previous record.
		bool newBest = mScore > PlayerPrefs.GetInt(bestScoreKey());
		if (newBest)
			PlayerPrefs.SetInt(bestScoreKey(), mScore);
		mGUIManager.mBestScoreStr = PlayerPrefs.GetInt(bestScoreKey()).ToString();

		if (mData.isPremium())
			mPlayGamesService.ReportScore((PlayGamesService.Leaderboards)mGameMode, mScore);
		if (newBest)
			mPlayGamesService.UnlockAchievement((PlayGamesService.Achievements)mGameMode);

		mGUIManager.gameOver();
	}

	// ---------------------------- additional methods ----------------------------

	string bestScoreKey()
	{
		// The key is per mode title, such as "qubiesBestScoreClassic".
		return "qubiesBestScore" + gModeTitles[(int)mGameMode];
	}

	Vector3 cellPosition(int i, int j)
	{
		// Row 9 sits a half cell above the screen bottom (y -1096 on a 1136-high screen); row -1,
		// where a flat piece hovers, gives y -296.
		return new Vector3(i * mCellSize + mCellHalfSize, -Screen.height + (J_SIZE - j) * mCellSize - mCellHalfSize, 0f);
	}

	void moveUnit(sUnit unit, Vector3 position)
	{
		unit.mUnitGO.transform.position = position;
		// The shadow sits at the cube's position times the scale: with 0.5, a cube at (440, -296)
		// casts its shadow at (220, -148).
		unit.mShadowGO.transform.position = position * mCellShadowSizeScale;
	}

	GameObject genPart(sUnit unit, float width, float height, Vector3 offset, Color color)
	{
		GameObject go = genMesh(width, height, unit.mUnitGO.transform.position + offset, -1);
		go.renderer.material = mUnitMat;
		setColorToGO(color, go);
		go.transform.parent = unit.mUnitGO.transform;
		return go;
	}

	void destroyUnit(sUnit unit)
	{
		ClearGO(unit.mUnitGO);
		// The four outlines are children of the body, so destroying the body removes them too.
		Destroy(unit.mUnitGO);
		ClearGO(unit.mShadowGO);
		Destroy(unit.mShadowGO);
		ClearGO(unit.mHeaderGO);
		Destroy(unit.mHeaderGO);
	}
}
