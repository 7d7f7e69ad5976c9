/*
 * Plays the game's jobs end to end through Scene, which taps named buttons, holds touches on the
 * left or right half and advances frames, and checks the results on menus, the ball, the track and
 * the lines in Engine.reports. Every test begins with Launch, or with the Fresh constructor's
 * reset and then Launch. Restart clears the engine but keeps saved preferences. PlayGame,
 * FramesUntil and Heard move a run forward and count what it reported, and PlayToDeath marks where
 * one game's reports begin so that later games can be counted separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of shared/JOBS.md, played through the example's scene the way its commands play them.
/// </summary>
public class JobTests : Fresh {
	/// <summary>
	/// Set by Launch and replaced on each Restart, so no helper may run before Launch.
	/// </summary>
	Scene scene;

	void Launch() {
		scene = new Scene();
		// Runs one frame so start-up work, such as menu music and the ad and session reports, has
		// happened before any assertion.
		scene.Frames(1);
	}

	void Restart() {
		// Clears objects and reports but not saved preferences, which lets the tests check the
		// tutorial flag and the sound setting across a relaunch.
		Engine.Clear();
		Launch();
	}

	void FramesUntil(Func<bool> done, int most = 3000) {
		// Stops as soon as done holds or after most frames; the assertion after the loop fails the
		// test if the condition was never reached.
		for(int i = 0; i < most && !done(); i++) scene.Frames(1);
		Assert.True(done());
	}

	void PlayGame() {
		scene.Tap("play");
		// The tutorial opens only on a player's first play, so tapping done here brings any play
		// into the running game.
		if(scene.menu.tutorialMenu.activeSelf) scene.Tap("done");
	}

	int PlayToDeath() {
		// The count is taken before the game starts, so the returned value is the index of this
		// game's first report.
		int heard = Engine.reports.Count;
		PlayGame();
		FramesUntil(() => scene.menu.mainMenu.activeSelf);
		return heard;
	}

	float Tilt() {
		float angle = scene.ball.ballAnchor.rotation.eulerAngles.z;
		// Euler angles come in 0 to 360, so 345 becomes -15 and 15 stays 15, which lets a left
		// tilt read as negative.
		return angle > 180f ? angle - 360f : angle;
	}

	StartLineText StartLine() {
		// Single throws unless exactly one such object is live.
		return Scene.Live(14).Single().GetComponent<StartLineText>();
	}

	int Heard(string line, int from = 0) {
		// Skipping from lets a test count only what was reported after a mark taken earlier.
		return Engine.reports.Skip(from).Count(r => r == line);
	}

	[Fact]
	public void StartScreenShowsTheStoredHighsAnEmptyLastRunAndMenuMusic() {
		ScoreManager.SetHighCoins(7);
		ScoreManager.SetHighDistance(120);
		Launch();
		Assert.True(scene.menu.startMenu.activeSelf);
		Assert.False(scene.menu.mainMenu.activeSelf || scene.menu.gameMenu.activeSelf || scene.menu.tutorialMenu.activeSelf);
		Assert.Equal("High Scores\nCoins: 7\nDistance: 120", scene.menu.summaryHighScoreText.text);
		// The last-run summary is empty when no run has been played.
		Assert.Equal("", scene.menu.summaryLastScoreText.text);
		Assert.Equal(1, Heard("sound: menu music"));
	}

	[Fact]
	public void FirstPlayOpensTheTutorialWithNoObstaclesThenLaterPlaysGoStraightToTheGame() {
		Launch();
		scene.Tap("play");
		Assert.True(scene.menu.tutorialMenu.activeSelf);
		Assert.False(scene.menu.gameMenu.activeSelf);
		scene.Frames(300);
		// The tutorial frames spawn nothing, so both Live(10) and Live(9) stay empty even after
		// 300 frames.
		Assert.Empty(Scene.Live(10));
		Assert.Empty(Scene.Live(9));

		scene.Tap("done");
		// Tapping done stores 1 under the tutorial key, and that is why the second launch skips
		// the tutorial.
		Assert.Equal(1, ObfuscatedPrefs.GetInt("tutorial", 0));
		Assert.False(scene.menu.tutorialMenu.activeSelf);
		Assert.True(scene.menu.gameMenu.activeSelf);
		FramesUntil(() => Scene.Live(10).Any(), 200);

		Restart();
		scene.Tap("play");
		Assert.False(scene.menu.tutorialMenu.activeSelf);
		Assert.True(scene.menu.gameMenu.activeSelf);
	}

	[Fact]
	public void SteeringTiltsTowardTheTouchedHalfTheLatestTouchWinsAndLiftingRecentres() {
		Launch();
		scene.Tap("play");
		scene.Frames(10);
		Quaternion rolled = scene.ball.ballObjectTransform.rotation;
		scene.Touch(20, Scene.Left);
		Assert.InRange(Tilt(), -15f, -14.5f);
		// While the ball is steering, its base is squashed to 0.9 across.
		Assert.Equal(0.9f, scene.ball.ballBaseTransform.localScale.x, 2);
		Assert.Equal(1, Heard("sound: swoosh"));
		// The ball object keeps rolling, so its rotation has changed since it was captured.
		Assert.True(rolled != scene.ball.ballObjectTransform.rotation);

		scene.Frames(30);
		// Thirty frames after the touch is lifted, the tilt is back within half a degree of zero
		// and the scale is back to 1.
		Assert.InRange(Tilt(), -0.5f, 0.5f);
		Assert.Equal(1f, scene.ball.ballBaseTransform.localScale.x, 2);
		scene.Touch(20, Scene.Right);
		Assert.InRange(Tilt(), 14.5f, 15f);

		scene.Frames(30);
		// Marks the report count so the swoosh count below covers only the two-sided touch.
		int heard = Engine.reports.Count;
		scene.Touch(20, Scene.Left, Scene.Right);
		// The right half was touched last, so the tilt goes right even though left is still held.
		Assert.InRange(Tilt(), 14f, 15f);
		// Left then right a frame later: the second change comes within 0.1 s, so one swoosh.
		Assert.Equal(1, Heard("sound: swoosh", heard));
	}

	[Fact]
	public void TheTrackRecyclesPassedPiecesAndFillsNewOnesWithNumberedTurningCoins() {
		Launch();
		PlayGame();
		scene.Frames(120);
		GameObject[] pieces = Scene.Live(15).ToArray();
		Assert.InRange(pieces.Length, 3, 4);
		// At least one piece lies more than 4 units ahead, so new pieces are being laid down ahead
		// of the ball.
		Assert.Contains(pieces, p => p.transform.position.z > 4f);
		GameObject[] items = Scene.Live(9).Concat(Scene.Live(10)).ToArray();
		Assert.NotEmpty(items);
		// Every coin and every Live(10) item is parented to a live piece, so recycling a piece
		// takes its contents with it.
		Assert.All(items, item => Assert.Contains(item.transform.parent.gameObject, pieces));

		Coin[] coins = Scene.Live(9).Select(c => c.GetComponent<Coin>()).OrderBy(c => c.coinNumber).ToArray();
		// Sorted coin numbers must run 1, 2, …, n with no gap or repeat; for example, 3 coins give
		// 1, 2, 3.
		Assert.Equal(Enumerable.Range(1, coins.Length), coins.Select(c => c.coinNumber));
		Assert.All(coins, c => Assert.True(c.coinObject.rotation != Quaternion.identity));
	}

	[Fact]
	public void CrossingTheStartLineStartsTheDistanceAndTheSpeedRises() {
		Launch();
		PlayGame();
		FramesUntil(() => Heard("sound: start") == 1);
		StartLineText start = StartLine();
		Assert.Equal("Good Luck!", start.textMesh.text);
		Assert.Equal("0m", scene.menu.distanceText.text);
		scene.Frames(20);
		Assert.Equal("2m", scene.menu.distanceText.text);
		// The track moves toward negative z, so a speed below -5 means faster than the start speed
		// of -5.
		Assert.True(scene.track.speed.z < -5f);
	}

	[Fact]
	public void ACoinMetIsCollectedScoredAndItsEffectGoesBackToThePool() {
		Launch();
		PlayGame();
		FramesUntil(() => Scene.Live(9).Any());
		// The coin with the lowest z is the nearest one ahead.
		GameObject coin = Scene.Live(9).OrderBy(c => c.transform.position.z).First();
		float lane = coin.transform.position.x;
		FramesUntil(() => {
			// A coin within 0.5 of the centre needs no steering; otherwise the ball is held toward
			// the coin's side one frame at a time until the score leaves 0.
			if(lane < -0.5f) scene.Touch(1, Scene.Left);
			else if(lane > 0.5f) scene.Touch(1, Scene.Right);
			return scene.menu.scoreText.text != "0";
		}, 300);
		Assert.Equal("1", scene.menu.scoreText.text);
		Assert.False(coin.activeSelf);
		Assert.Equal(1, Heard("sound: coin"));
		GameObject effect = Engine.objects.Single(o => o.name == "coin effect" && o.activeSelf);
		// The coin effect is placed on the same track piece as the coin it replaces.
		Assert.Same(coin.transform.parent, effect.transform.parent);
		Assert.Equal(1, Heard("effect: coin effect emits 10"));
		scene.Touch(25, lane < 0f ? Scene.Left : Scene.Right);
		Assert.False(effect.activeSelf);
		// After 25 more frames the effect has gone back to its pool, so it is inactive and
		// detached from the piece.
		Assert.Null(effect.transform.parent);
	}

	[Fact]
	public void ASpikeEndsTheRunThenTheTrackResetsAndTheSummaryShowsTheNewHighs() {
		Launch();
		PlayGame();
		FramesUntil(() => Heard("sound: death") == 1);
		Assert.Equal(1, Heard("effect: death effect emits 50"));
		// Death hides the ball anchor.
		Assert.False(scene.ball.ballAnchor.gameObject.activeSelf);
		scene.Frames(60);
		// After death the track slows until it is nearly stopped, and it does not reverse.
		Assert.InRange(scene.track.speed.z, -0.01f, 0f);
		int coins = int.Parse(scene.menu.scoreText.text);

		FramesUntil(() => scene.menu.mainMenu.activeSelf, 20);
		int distance = ScoreManager.GetHighDistance();
		Assert.True(distance > 0);
		// This run's coin count becomes the high coin score.
		Assert.Equal(coins, ScoreManager.GetHighCoins());
		Assert.False(scene.menu.gameMenu.activeSelf);
		// The reset shows the ball again, puts the speed back to -5 and clears the distance and
		// the Live(10) items.
		Assert.True(scene.ball.ballAnchor.gameObject.activeSelf);
		Assert.Equal(-5f, scene.track.speed.z);
		Assert.Equal("0m", scene.menu.distanceText.text);
		Assert.Empty(Scene.Live(10));
		Assert.Equal(string.Format("High Scores\nCoins: {0}\nDistance: {1}", coins, distance), scene.menu.summaryHighScoreText.text);
		Assert.Equal(string.Format("New High Score!\nCoins: {0}\nDistance: {1}", coins, distance), scene.menu.summaryLastScoreText.text);
		Assert.True(scene.menu.highScoreRibbon.gameObject.activeSelf);
	}

	[Fact]
	public void TheSummaryNamesWhichHighWasBeatenAndKeepsTheRibbonWithoutARun() {
		Launch();
		string[] expected = { "New High Score!", "New Coin High!", "New Distance High!", "Last Run" };
		bool[][] beaten = { new[] { true, true }, new[] { true, false }, new[] { false, true }, new[] { false, false } };
		for(int i = 0; i < expected.Length; i++) {
			// The arguments are the coin and distance beaten flags, the run's coins and distance,
			// then the highs; for example, (true, false) gives "New Coin High!".
			scene.menu.SetSummary(beaten[i][0], beaten[i][1], 3, 40, 9, 90);
			Assert.Equal(expected[i] + "\nCoins: 3\nDistance: 40", scene.menu.summaryLastScoreText.text);
			// The ribbon shows for the first three cases, the ones where a high was beaten.
			Assert.Equal(i < 3, scene.menu.highScoreRibbon.gameObject.activeSelf);
		}
		// With zero coins and zero distance there was no run, so the text is empty and the ribbon
		// stays off even though both flags are set.
		scene.menu.SetSummary(true, true, 0, 0, 9, 90);
		Assert.Equal("", scene.menu.summaryLastScoreText.text);
		Assert.False(scene.menu.highScoreRibbon.gameObject.activeSelf);
	}

	[Fact]
	public void DistanceLinesStandAtTheStoredHighAndFriendsDistancesFiveAtMost() {
		ScoreManager.SetHighDistance(10);
		Launch();
		scene.track.AddFriendsDistances(new Dictionary<string, int> { { "Ann", 9 }, { "Bo", 11 }, { "Cy", 12 }, { "Di", 13 }, { "Ed", 14 } });
		PlayGame();
		Func<DistanceLine[]> lines = () => Engine.objects.Where(o => o.activeInHierarchy)
			.Select(o => o.GetComponent<DistanceLine>()).Where(l => l != null).ToArray();
		FramesUntil(() => lines().Any(), 400);
		// There are six distances but only five lines, so Ed's line is left out.
		Assert.Equal(new[] { "You", "Ann", "Bo", "Cy", "Di" }, lines().Select(l => l.scoreText.text));
		StartLineText start = StartLine();
		// The player's line stands 10 units past the start line for a stored high of 10, one unit
		// per metre.
		Assert.Equal(10f, lines()[0].transform.position.z - start.transform.position.z, 2);
	}

	[Fact]
	public void SoundOffMutesAllSoundAndIsKeptAcrossRestarts() {
		Launch();
		scene.Tap("sound");
		Assert.True(scene.sound.soundOffImage.activeSelf);
		Assert.False(scene.sound.soundOnImage.activeSelf);
		int heard = Engine.reports.Count;
		scene.Tap("share");
		// While sound is off, the share button's click is not heard.
		Assert.Equal(0, Heard("sound: click", heard));

		Restart();
		Assert.True(scene.sound.soundOffImage.activeSelf);
		// The off setting is kept across a restart, so even the menu music is muted from launch.
		Assert.Equal(0, Heard("sound: menu music"));
		scene.Tap("sound");
		Assert.True(scene.sound.soundOnImage.activeSelf);
		scene.Tap("share");
		Assert.Equal(1, Heard("sound: click"));
	}

	[Fact]
	public void MenuButtonsClickOpenTheStoreSquashTheBallWhilePlayIsHeldAndExitQuits() {
		Launch();
		int heard = Engine.reports.Count;
		scene.Tap("more");
		scene.Tap("leaderboard");
		// The first click comes from "more", followed by its store link, and the second click
		// comes from "leaderboard".
		Assert.Equal(new[] { "sound: click", "open url: market://search?q=pub:TelriNex", "sound: click" }, Engine.reports.Skip(heard));
		scene.Tap("play");
		// While play is held the ball base swells past 1.15, and within 10 frames it is back to 1.
		Assert.True(scene.ball.ballBaseTransform.localScale.x > 1.15f);
		scene.Frames(10);
		Assert.Equal(1f, scene.ball.ballBaseTransform.localScale.x, 2);

		Restart();
		scene.Tap("exit");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void MusicIsMenuMusicInMenusGameMusicInAGameAndStopsOnDeath() {
		Launch();
		Assert.True(scene.music.menuMusic.isPlaying);
		Assert.False(scene.music.gameMusic.isPlaying);
		PlayGame();
		Assert.True(scene.music.gameMusic.isPlaying);
		Assert.False(scene.music.menuMusic.isPlaying);
		FramesUntil(() => Heard("sound: death") == 1);
		Assert.False(scene.music.gameMusic.isPlaying);
		FramesUntil(() => scene.menu.mainMenu.activeSelf);
		Assert.True(scene.music.menuMusic.isPlaying);
	}

	[Fact]
	public void OfEveryThreeGamesTheFirstFetchesAnAdAndTheThirdShowsChartboostsAfterFlurryFailed() {
		Launch();
		Assert.Equal(1, Heard("flurry: fetch ad for RedBallRun Google"));
		Assert.Equal(1, Heard("chartboost: set up"));
		// The array initializer runs left to right, so the games play one after another and the
		// last entry is the report count after the third game.
		int[] games = { PlayToDeath(), PlayToDeath(), PlayToDeath(), Engine.reports.Count };
		int[] fetched = { 1, 0, 0 };
		int[] shown = { 0, 0, 1 };
		for(int i = 0; i < 3; i++) {
			// Takes the slice from one game's start to the next game's start; for example, game 2
			// covers reports from games[1] to games[2].
			List<string> game = Engine.reports.Skip(games[i]).Take(games[i + 1] - games[i]).ToList();
			Assert.Equal(fetched[i], game.Count(r => r == "flurry: fetch ad for RedBallRun Google"));
			Assert.Equal(shown[i], game.Count(r => r == "chartboost: show interstitial MainMenu"));
		}
	}

	[Fact]
	public void LaunchStartsTheSessionsAndEachGameSendsOneEventWithCoinsAndDistance() {
		Launch();
		Assert.Equal(1, Heard("flurry: session started"));
		Assert.Equal(1, Heard("analytics: session started"));
		int heard = PlayToDeath();
		// After a single game from a fresh save, the stored highs equal that game's coins and
		// distance, so they spell out the expected event.
		string played = string.Format("gameplayed coins={0}, distance={1}", ScoreManager.GetHighCoins(), ScoreManager.GetHighDistance());
		Assert.Equal(1, Heard("analytics: " + played, heard));
		Assert.Equal(1, Heard("flurry: " + played, heard));
	}

	[Fact]
	public void PlatformObjectsLeaveAtLoadAndTheRibbonPulsesBetween1And106() {
		Launch();
		// The googlePlayOff object is destroyed at load, so it compares equal to null.
		Assert.True(scene.googlePlayOff == null);
		Assert.True(scene.platform != null);
		// The platform object stays, but its GRPlatform component has been removed.
		Assert.Null(scene.platform.GetComponent<GRPlatform>());

		PlayToDeath();
		List<float> scales = new List<float>();
		for(int i = 0; i < 80; i++) {
			scene.Frames(1);
			scales.Add(scene.menu.highScoreRibbon.transform.localScale.x);
		}
		Assert.InRange(scales.Min(), 1f, 1.005f);
		// Over 80 frames the ribbon scale swings from about 1 up to between 1.055 and 1.06.
		Assert.InRange(scales.Max(), 1.055f, 1.06f);
	}
}
