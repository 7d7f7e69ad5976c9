/*
 * Drives the menu screens and labels. Start shows the start screen and the saved highs. PlayButton
 * leads either to the tutorial or straight into a run, starting game music through GameManager
 * along with TrackManager and the ball. GameManager's DeathReset later calls SetSummary and Reset
 * to show the results and return to the main menu. Score and distance labels are tk2d text meshes
 * updated through SetScore and SetDistance.
 */
using UnityEngine;
using Prime31;

public class MainMenu : MonoBehaviour {

	public GameManager gameManager;
	public TrackManager trackManager;
	public BallContoller ballContoller;

	public GameObject mainMenu;
	public GameObject gameMenu;
	public GameObject startMenu;
	public GameObject tutorialMenu;

	public tk2dTextMesh scoreText;
	public tk2dTextMesh distanceText;

	public tk2dTextMesh summaryHighScoreText;
	public tk2dTextMesh summaryLastScoreText;

	public tk2dSprite highScoreRibbon;

	int lastScore;
	int displayScore;

	int shareDistance;
	int shareCoins;

	public AudioClip buttonClick;

	static string highScoreText = "High Scores\nCoins: {0}\nDistance: {1}";
	static string lastScoreText = "Last Run\nCoins: {0}\nDistance: {1}";
	static string newHighScoresText = "New High Score!\nCoins: {0}\nDistance: {1}";
	static string newCoinHighScoreText = "New Coin High!\nCoins: {0}\nDistance: {1}";
	static string newDistanceHighScoreText = "New Distance High!\nCoins: {0}\nDistance: {1}";

	void Start () {
		// Reset opens the main menu, so it is hidden right after and the start menu is shown
		// instead.
		Reset ();

		highScoreRibbon.gameObject.SetActive (false);

		mainMenu.SetActive (false);
		startMenu.SetActive (true);
		tutorialMenu.SetActive (false);

		displayScore = 0;
		SetSummary (false, false, 0, 0,  ScoreManager.GetHighCoins(), ScoreManager.GetHighDistance());
	}

	public void SetSummary(bool newCoinHighScore , bool newDistanceHighScore , int lastCoins , int lastDistance , int highCoins , int highDist){
		shareDistance = lastDistance;
		shareCoins = lastCoins;
		summaryHighScoreText.text = string.Format (highScoreText, highCoins, highDist);
		summaryHighScoreText.Commit ();

		// A distance of 0 or less means no finished run, as at Start, so the last-run text is
		// blanked and the ribbon is left as it was.
		if (lastDistance <= 0) {
			summaryLastScoreText.text = string.Empty;
		} else {
			if (newCoinHighScore || newDistanceHighScore) {
				highScoreRibbon.gameObject.SetActive (true);
			} else {
				highScoreRibbon.gameObject.SetActive (false);
			}
			// The template follows which records were beaten: both gives the combined message, one
			// gives the matching single-record message, and none gives the plain last-run text;
			// for example a coin record alone uses newCoinHighScoreText.
			if(newCoinHighScore &&  newDistanceHighScore){
				summaryLastScoreText.text = string.Format (newHighScoresText, lastCoins, lastDistance);
				
			} else if(newCoinHighScore) {
				summaryLastScoreText.text = string.Format (newCoinHighScoreText, lastCoins, lastDistance);
				
			} else if(newDistanceHighScore) {
				summaryLastScoreText.text = string.Format (newDistanceHighScoreText, lastCoins, lastDistance);
				
			} else {
				summaryLastScoreText.text = string.Format (lastScoreText, lastCoins, lastDistance);
			}
		}
		summaryLastScoreText.Commit ();
	}

	//Used to bring game to it's default state
	public void Reset(){
		SetScore (0);
		ShowMainMenu (true);
		ShowGameMenu (false);
	}

	//Button actions
	public void PlayButton(){
		audio.PlayOneShot (buttonClick);
		ShowMainMenu (false);
		startMenu.SetActive (false);
		
		// A stored "tutorial" value of 0 means the tutorial hasn't been finished, so the ball can
		// steer but the track isn't started. TutorialDoneButton stores 1 and calls back here,
		// which takes the other branch.
		if (ObfuscatedPrefs.GetInt ("tutorial", 0) == 0) {
			tutorialMenu.SetActive (true);
			ballContoller.StartMoving ();
		} else {
			ShowGameMenu (true);
			// Must follow ShowMainMenu, which always switches to menu music; Play then swaps to
			// game music. On the tutorial branch the menu music keeps playing.
			gameManager.Play ();
			trackManager.StartMoving ();
			ballContoller.StartMoving ();
		}
	}

	public void GameCenterButton(){
		audio.PlayOneShot (buttonClick);
	}

	public void ShareButton(){
		audio.PlayOneShot (buttonClick);
		string shareString = "#RedBallRun! I went {0}m and collected {1} coins. Can you beat it? -> itunes.apple.com/app/idYOUR_APP_ID";
		string formattedString = string.Format (shareString, shareDistance, shareCoins);
	}

	public void MoreGamesButton(){
		audio.PlayOneShot (buttonClick);
		Application.OpenURL("market://search?q=pub:TelriNex");
	}

	public void TutorialDoneButton(){
		ObfuscatedPrefs.SetInt ("tutorial", 1);
		tutorialMenu.SetActive (false);
		PlayButton ();
	}

	public void ExitGame(){
		Application.Quit ();
	}

	//Shows or hides the main menu
	public void ShowMainMenu(bool show){
		// Runs for both show and hide, so any caller ends with menu music playing unless it
		// changes the music afterwards.
		MusicManager.PlayGameMusic (false);
		MusicManager.PlayMenuMusic (true);
		mainMenu.SetActive (show);
	}

	//Show or hides the game menu
	public void ShowGameMenu(bool show){
		gameMenu.SetActive (show);
	}

	public void SetScore(int newScore){
		displayScore = newScore;
		scoreText.text = displayScore.ToString ();
		scoreText.Commit ();
	}

	public void SetDistance(float distance){
		// The distance is truncated, not rounded: 12.9 shows as "12m".
		distanceText.text = (int)distance + "m";
		distanceText.Commit ();
	}
}
