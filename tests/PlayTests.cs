/*
 * Plays the falling-piece game through the host scene. Each test launches a mode, sets up a
 * position by writing into the game's private mBoard and recolouring the cubes of mPiece, feeds
 * the button names the game reads, waits, and checks the score, the screen and the board. Cube
 * puts a cell straight into the board, Colors recolours the piece by index, and Touch gives the
 * game one frame with a single touch. Board cells are indexed [column, row], with 8 columns and 10
 * rows, and row 9 is the bottom.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
	/// <summary>
	/// These are read afresh on each use, so after a restart or a new piece they give the game's
	/// current arrays; Piece is null while no piece is falling.
	/// </summary>
	sUnit[,] Board { get { return Field<sUnit[,]>(mScene.mGame, "mBoard"); } }
	sUnit[] Piece { get { return Field<sUnit[]>(mScene.mGame, "mPiece"); } }
	string Score { get { return Gui.mFinalScoreStr; } }

	void Play(string mode = "classicModePlay", bool premium = false)
	{
		Launch(premium);
		mScene.Do(mode);
	}

	void Cube(int i, int j, int color)
	{
		// genMenuUnit supplies a cube of the given colour; its indices are set by hand and it is
		// written straight into the board.
		sUnit unit = mScene.mGame.genMenuUnit(Vector3.zero, 40f, color);
		unit.mI = i;
		unit.mJ = j;
		Board[i, j] = unit;
	}

	void Colors(params int[] colors)
	{
		for (int k = 0; k < colors.Length; k++)
			Piece[k].mColorIndex = colors[k];
	}

	/// <summary>Columns 3..5 full to the top, with no run of three of a colour.</summary>
	void FillMiddle()
	{
		// (i + 2 * j) % 4 gives column 3 the colours 3, 1, 3, 1…, column 4 the colours 0, 2, 0, 2…
		// and column 5 the colours 1, 3, 1, 3…, so each row holds three different colours and no
		// column repeats one.
		for (int i = 3; i <= 5; i++)
			for (int j = 0; j < 10; j++)
				Cube(i, j, (i + 2 * j) % 4);
	}

	void Touch(TouchPhase phase, float x, float y)
	{
		// The touch lasts one frame and is then cleared, so consecutive calls form one gesture,
		// frame by frame.
		EngineHost.touches = new[]{ new Touch { phase = phase, position = new Vector2(x, y) } };
		mScene.Step();
		EngineHost.touches = new Touch[0];
	}

	[Fact]
	public void ClassicGameScoresMatchesAndEndsWhenStackedToTheTop()
	{
		Play();
		Assert.Equal("GameScreen", Shown);
		Assert.Equal("Classic", Gui.mModeTitleStr);
		Colors(1, 1, 1);
		// Left, right, left leaves the flat piece one column left of its start at 3..5, and four
		// turns bring it back to lying flat, so it covers columns 2, 3 and 4.
		mScene.Do("Fire1", "Fire2", "Fire1", "Fire3", "Fire3", "Fire3", "Fire3");
		Assert.Equal(new[]{ 2, 3, 4 }, Piece.Select(unit => unit.mI));
		// Three cubes of colour 1 side by side match as they land on row 9, scoring 3 and leaving
		// the row empty.
		mScene.Do("Jump", "wait 1");
		Assert.Equal("3", Score);
		Assert.Null(Board[3, 9]);

		// With columns 3..5 full to the top, the next piece cannot fit and the game ends; the best
		// score of 3 outlives the restart.
		FillMiddle();
		mScene.Do("Jump");
		Assert.Equal("GameOverScreen", Shown);
		Assert.Equal("3", Gui.mBestScoreStr);
		mScene.Do("restartGameOver");
		Assert.Equal("GameScreen", Shown);
		Assert.Equal("0", Score);
		Assert.Null(Board[3, 0]);
		FillMiddle();
		mScene.Do("Jump", "quitGameOver");
		Assert.Equal("MainMenuScreen", Shown);
		Assert.False(mScene.mGame.mGameParent.activeSelf);
	}

	[Fact]
	public void PauseHoldsThePieceUntilContinueAndRestartOrQuitFollow()
	{
		Play();
		mScene.Do("Pause");
		Assert.Equal("PauseScreen", Shown);
		int column = Piece[0].mI;
		// While the game is paused, neither the move nor the drop reaches the piece.
		mScene.Do("Fire1", "Jump");
		Assert.Equal(column, Piece[0].mI);
		mScene.Do("continueGame", "Fire1");
		Assert.Equal("GameScreen", Shown);
		Assert.Equal(column - 1, Piece[0].mI);
		mScene.Do("pauseGame", "restartGame");
		Assert.Equal("GameScreen", Shown);
		// A restart brings back a fresh piece with its middle cube on column 4.
		Assert.Equal(4, Piece[1].mI);
		mScene.Do("Reset");
		// Reset is another input the game reads; the test expects it to print the Pause:Restart
		// line.
		Assert.Contains("Pause:Restart", Printed());
		mScene.Do("Escape", "quitGame");
		Assert.Equal("MainMenuScreen", Shown);
		Assert.False(mScene.mGame.mGameParent.activeSelf);
	}

	[Fact]
	public void FirstClassicGameShowsTheTutorialUntilSkipped()
	{
		Launch(tutorial: true);
		mScene.Do("classicModePlay");
		Assert.Equal("TutorialScreen", Shown);
		Assert.Contains("three or more cubes of one colour", Gui.mTDescLbl.Text);
		Printed();
		mScene.Do("Escape");
		Assert.Equal("MainMenuScreen", Shown);
		Assert.Contains("[audio] MenuMusic", Printed());
		mScene.Do("classicModePlay", "skipTutorial");
		Assert.Equal("GameScreen", Shown);
		Assert.False(mScene.mData.isClassicTutorial());
		Assert.True(mScene.mData.isShapesTutorial());
		// Once the tutorial is skipped, the next classic game starts without it.
		mScene.Do("quitGame", "classicModePlay");
		Assert.Equal("GameScreen", Shown);
	}

	[Fact]
	public void ShapesClearsFullRowsWhateverTheirColoursAfterItsOwnTutorial()
	{
		Launch(premium: true, tutorial: true);
		mScene.Do("shapesModePlay");
		Assert.Contains("Fill a whole row", Gui.mTDescLbl.Text);
		mScene.Do("skipTutorial");
		Assert.False(mScene.mData.isShapesTutorial());
		Assert.Equal("Rows", Gui.mModeTitleStr);
		// Row 9 gets the colours 0, 1, 2, 2, 3 in columns 0, 1, 2, 6 and 7, and the flat piece
		// fills columns 3..5 with 0, 1, 2. The full row clears for 8 points although no three
		// neighbours match, and the cube at column 0, row 8 falls into row 9.
		foreach (int i in new[]{ 0, 1, 2, 6, 7 })
			Cube(i, 9, i % 4);
		Cube(0, 8, 0);
		Colors(0, 1, 2);
		mScene.Do("Jump", "wait 1");
		Assert.Equal("8", Score);
		Assert.Equal(0, Board[0, 9].mColorIndex);
		Assert.Null(Board[0, 8]);
	}

	[Fact]
	public void SprintDropsThePieceTwoSecondsAfterItAppears()
	{
		Play("hardestModePlay", premium: true);
		Assert.Equal("Sprint", Gui.mModeTitleStr);
		// At 1.9 s the piece has not yet fallen; by 2.1 s the fall sound has played.
		mScene.Run(1.9f);
		Assert.DoesNotContain("FallSound", Printed());
		mScene.Run(0.2f);
		Assert.Contains("FallSound", Printed());
	}

	[Fact]
	public void HundredEndsAfterTheHundredthPieceAndResumesItsMusic()
	{
		Play("hundredModePlay", premium: true);
		mScene.Do("pauseGame");
		Printed();
		mScene.Do("continueGame");
		Assert.Contains("[audio] HundredMusic", Printed());
		// All three cubes of each piece share one colour, and the colour changes with piece % 4,
		// so each landing makes a run of three that clears for 3 points: 300 after 100 pieces.
		for (int piece = 1; piece <= 100; piece++)
		{
			Assert.Equal("GameScreen", Shown);
			Colors(piece % 4, piece % 4, piece % 4);
			mScene.Do("Jump", "wait 0.6");
		}
		Assert.Equal("GameOverScreen", Shown);
		Assert.Equal("300", Score);
	}

	[Fact]
	public void PremiumModesOpenOncePremiumIsBought()
	{
		Launch();
		mScene.Do("shapesModePlay");
		Assert.Equal("PremiumScreen", Shown);
		// Because the product is marked as paid before buyPremium, the purchase succeeds and the
		// three premium modes below open.
		IAP.paidProducts.Add("qubies_iap_premium");
		mScene.Do("buyPremium");
		foreach (string[] mode in new[]{ new[]{ "hardestModePlay", "Sprint" }, new[]{ "shapesModePlay", "Rows" }, new[]{ "hundredModePlay", "Hundred" } })
		{
			mScene.Do(mode[0], "wait 0.2");
			Assert.Equal("GameScreen", Shown);
			Assert.Equal(mode[1], Gui.mModeTitleStr);
			Assert.NotNull(Piece);
			mScene.Do("pauseGame", "quitGame");
		}
	}

	[Fact]
	public void PremiumGameOverReportsTheScoreAndUnlocksTheModeOnANewBest()
	{
		Play(premium: true);
		Colors(2, 2, 2);
		mScene.Do("Jump", "wait 1");
		FillMiddle();
		mScene.Do("Jump");
		// The first game reports 3 to the classic board and completes the classic achievement. The
		// second game scores 0, which overwrites the board entry, completes no achievement and
		// leaves the best score at 3.
		Assert.Equal(3, Social.scores["LEADERBOARD_ID_CLASSIC"]);
		Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_CLASSIC"]);

		Social.progress.Clear();
		mScene.Do("restartGameOver");
		FillMiddle();
		mScene.Do("Jump");
		Assert.Equal(0, Social.scores["LEADERBOARD_ID_CLASSIC"]);
		Assert.Empty(Social.progress);
		Assert.Equal("3", Gui.mBestScoreStr);
	}

	[Fact]
	public void FreeGameOverKeepsTheScoreOffTheLeaderboard()
	{
		Play();
		FillMiddle();
		mScene.Do("Jump");
		Assert.Equal("GameOverScreen", Shown);
		// A game over without premium reports nothing to the leaderboards.
		Assert.Empty(Social.scores);
		Assert.True(Gui.mGameOverPremiumInfo.enabled);
	}

	[Fact]
	public void SharingOpensTheWebPageOnlyWhenTheAppWasNotLeft()
	{
		Play();
		FillMiddle();
		mScene.Do("Jump", "shareFB");
		Assert.Contains("[facebook share] link=http://www.game-site.example/", Printed());
		Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_EVANGELIST"]);
		// The Facebook web page opens only after about 3 s, and, as the second share shows, not
		// when OnApplicationPause(true) arrives in between; Twitter falls back to the web intent
		// after about 1 s.
		mScene.Run(2.9f);
		Assert.DoesNotContain("facebook.com/dialog/feed", Printed());
		mScene.Run(0.2f);
		Assert.Contains("[open url] https://www.facebook.com/dialog/feed?app_id=", Printed());

		mScene.Do("shareFB");
		EngineHost.ApplicationPause(true);
		mScene.Run(3.2f);
		Assert.DoesNotContain("[open url]", Printed());

		mScene.Do("shareTW");
		Assert.Contains("[open url] twitter:///post?message=I just scored 0 in @ExampleGame - Classic Mode!", Printed());
		mScene.Run(1.1f);
		Assert.Contains("[open url] http://twitter.com/intent/tweet?text=", Printed());
	}

	[Fact]
	public void MatchInAColumnClearsAndTheCubesAboveFall()
	{
		Play();
		// Column 4 holds colour 1 at rows 9 and 8. The upright piece, coloured 2, 3, 1 from the
		// top, lands on them, so its bottom 1 completes a run of three that clears for 3 points,
		// and the 3 and the 2 fall to rows 9 and 8.
		Cube(4, 9, 1);
		Cube(4, 8, 1);
		Colors(2, 3, 1);
		mScene.Do("Fire3", "Jump", "wait 1.5");
		Assert.Equal("3", Score);
		Assert.Equal(3, Board[4, 9].mColorIndex);
		Assert.Equal(2, Board[4, 8].mColorIndex);
		Assert.Null(Board[4, 7]);
	}

	[Fact]
	public void MatchesChainAfterTheCubesFall()
	{
		Play();
		// Row 9 reads 3, 3, 0 in columns 0..2, with a 3 above the 0. The flat piece 0, 0, 1 lands
		// in columns 3..5, and 0, 0, 0 across columns 2..4 clears for 3 points. The 3 then falls
		// beside the other two 3s and clears for 3 more, which leaves only the 1 in column 5.
		Cube(0, 9, 3);
		Cube(1, 9, 3);
		Cube(2, 9, 0);
		Cube(2, 8, 3);
		Colors(0, 0, 1);
		mScene.Do("Jump", "wait 2");
		Assert.Equal("6", Score);
		Assert.Equal(1, Board[5, 9].mColorIndex);
		Assert.Equal(1, Board.Cast<sUnit>().Count(unit => unit != null));
	}

	[Fact]
	public void CubesLandOnTheirOwnColumnsInTheTurnedOrder()
	{
		Play();
		Cube(3, 9, 3);
		Colors(0, 1, 2);
		// Two turns reverse the flat piece, so 0, 1 and 2 lie over columns 5, 4 and 3. Each cube
		// falls in its own column, so the 2 stops on the cube at column 3 in row 8, while the
		// others reach row 9.
		mScene.Do("Fire3", "Fire3", "Jump", "wait 0.5");
		Assert.Equal(0, Board[5, 9].mColorIndex);
		Assert.Equal(1, Board[4, 9].mColorIndex);
		Assert.Equal(2, Board[3, 8].mColorIndex);
		mScene.Do("Fire3", "Fire3", "Fire3");
		Colors(0, 1, 2);
		mScene.Do("Jump", "wait 0.5");
		// The next piece, turned three times, stands upright on column 4 and lands on the 1 at row
		// 9 with colour 0 lowest and 2 on top.
		Assert.Equal(new[]{ 2, 1, 0 }, new[]{ Board[4, 6].mColorIndex, Board[4, 7].mColorIndex, Board[4, 8].mColorIndex });
	}

	[Fact]
	public void PieceMovesAndTurnsInsideTheBoard()
	{
		Play();
		// Five lefts from 3..5 stop at the wall at 0..2; upright, two lefts reach column 0;
		// turning there puts the piece back inside as 2, 1, 0; seven rights stop at 7, 6, 5, and
		// the last turn stands it on column 7.
		mScene.Do("Fire1", "Fire1", "Fire1", "Fire1", "Fire1");
		Assert.Equal(new[]{ 0, 1, 2 }, Piece.Select(unit => unit.mI));
		mScene.Do("Fire3", "Fire1", "Fire1");
		Assert.All(Piece, unit => Assert.Equal(0, unit.mI));
		mScene.Do("Fire3");
		Assert.Equal(new[]{ 2, 1, 0 }, Piece.Select(unit => unit.mI));
		mScene.Do("Fire2", "Fire2", "Fire2", "Fire2", "Fire2", "Fire2", "Fire2");
		Assert.Equal(new[]{ 7, 6, 5 }, Piece.Select(unit => unit.mI));
		mScene.Do("Fire3", "Fire2");
		Assert.All(Piece, unit => Assert.Equal(7, unit.mI));
	}

	[Fact]
	public void StandingPieceNeedsThreeFreeCellsInItsColumn()
	{
		Play();
		// Rows 3..9 of column 4 hold alternating colours and rows 0..2 are free, so one upright
		// piece still fits there, filling row 0, and a second one ends the game.
		for (int j = 3; j < 10; j++)
			Cube(4, j, j % 2);
		mScene.Do("Fire3", "Jump", "wait 0.5");
		Assert.Equal("GameScreen", Shown);
		Assert.NotNull(Board[4, 0]);
		mScene.Do("Fire3", "Jump");
		Assert.Equal("GameOverScreen", Shown);
	}

	[Fact]
	public void TouchSwipesMoveAndDropAndATapTurns()
	{
		Play();
		// A 90-pixel swipe right moves the middle cube from column 4 to 5. A Moved touch with no
		// Began does nothing. A 10-pixel Began and Ended counts as a tap and stands the piece
		// upright. A swipe down of 100 pixels has not dropped it yet, but one of 170 pixels from
		// its start has.
		Touch(TouchPhase.Began, 300f, 500f);
		Touch(TouchPhase.Moved, 390f, 500f);
		Touch(TouchPhase.Ended, 390f, 500f);
		Assert.Equal(5, Piece[1].mI);
		Touch(TouchPhase.Moved, 300f, 500f);
		Assert.Equal(5, Piece[1].mI);
		Touch(TouchPhase.Began, 300f, 500f);
		Touch(TouchPhase.Ended, 310f, 500f);
		Assert.All(Piece, unit => Assert.Equal(5, unit.mI));
		Touch(TouchPhase.Began, 300f, 500f);
		Touch(TouchPhase.Moved, 300f, 400f);
		Assert.NotNull(Piece);
		Touch(TouchPhase.Moved, 300f, 330f);
		Assert.Null(Piece);
	}
}
