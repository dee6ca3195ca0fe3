/*
 * Runs one play session as a state machine: Awake sets up the chosen difficulty and enters START,
 * a touch moves to GAMEPLAY, and Escape, reaching totalScores or a call to SetEnd leads to PAUSE,
 * WIN or END. From those three states, Escape fades out and loads the menu. Each Set method
 * switches the same movers, particles, Score components, UI and mixer snapshot before writing the
 * new state, and Update runs one per-state behaviour each frame. During play it also runs a timed
 * bonus cycle and eases the shown score toward playerScore, which AddScore and RemoveScore change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;


public class GameplayManager : MonoBehaviour
{
	[Header("Attributes")]
	public GameplayState gameplayState;
	/// <summary>
	/// Amount the shown score moves toward the real score each frame, stopping at the real score.
	/// </summary>
	[Range(1, 5)] public int displaySpeed;
	/// <summary>
	/// Win target; Awake overwrites it per difficulty with 400, 204 or 240.
	/// </summary>
	public int totalScores;

	[Header("Bonus Attributes")]
	[Range(0, 30)] public float startDelay;
	[Range(0, 20)] public float bonusTimer;

	[Header("References")]
	public RoutesManager routesManager;
	public CameraMovement cameraMovement;
	public PlayerMovement playerMovement;
	public Enemy[] enemy;
	public EnemyMovement[] enemyMovement;
	public GameObject bonusObject;
	public BonusMovement bonusMovement;
	public GameplayUI gameplayUI;
	public GameObject recordObject;

	[Header("Difficulty References")]
	public GameObject[] easyObjects;
	public GameObject[] normalObjects;
	public GameObject[] hardObjects;

	[Header("Player References")]
	public Text scoreLabel;
	public Text timeLabel;

	[Header("Dynamic Objects References")]
	public LightColor lightColor;
	public Transform scoreManager;
	public ParticleSystem[] particles;

	[Header("Audio References")]
	public AudioSource mainSource;
	public AudioSource bonusSource;

	[Header("External References")]
	public AudioMixer mixer;
	/// <summary>
	/// The three weight arrays below are read against this array by index, so each must have its
	/// length.
	/// </summary>
	public AudioMixerSnapshot[] snapshots;
	public float[] mainWeights;
	public float[] pauseWeights;
	public float[] quitWeights;


	/// <summary>
	/// The real score; displayScore is what scoreLabel shows, trailing it by up to displaySpeed per
	/// frame.
	/// </summary>
	int playerScore;
	int displayScore;
	float gameplayTime;
	/// <summary>
	/// Counts toward startDelay only until delayDone is set; later bonuses are placed straight from
	/// DisableBonus.
	/// </summary>
	float startCounter;
	bool delayDone;
	float bonusCounter;
	bool isBonus;
	Score[] scores;
	GameManager gameManager;
	bool newRecord;


	/// <summary>
	/// Each difficulty branch shows only its own object group, moves the player (and on easy the
	/// main camera) and sets the win target; a value outside the three cases leaves every group as
	/// authored.
	/// </summary>
	void Awake()
	{
		//Application
		Application.targetFrameRate = 60;

		//Init
		gameManager = GameManager.Instance;

		//Display Correct Level
		switch((Difficulty)gameManager.gameDifficulty)
		{
			//Easy Level
			case (Difficulty.EASY):
				for(int l = 0; l < easyObjects.Length; l++)
				{
					easyObjects[l].SetActive(true);
				}
				for(int n = 0; n < normalObjects.Length; n++)
				{
					normalObjects[n].SetActive(false);
				}
				for(int h = 0; h < hardObjects.Length; h++)
				{
					hardObjects[h].SetActive(false);
				}

				//Position
				playerMovement.transform.position = new Vector3(19f, 0f, 10f);
				Camera.main.transform.position = new Vector3(19f, 8.85f, 2.5f);

				//Infinite Delay
				startDelay = 99999f;

				//Max Scores
				totalScores = 400;
			break;

			//Normal Level
			case (Difficulty.NORMAL):
				for(int l = 0; l < easyObjects.Length; l++)
				{
					easyObjects[l].SetActive(false);
				}
				for(int n = 0; n < normalObjects.Length; n++)
				{
					normalObjects[n].SetActive(true);
				}
				for(int h = 0; h < hardObjects.Length; h++)
				{
					hardObjects[h].SetActive(false);
				}

				//Position
				playerMovement.transform.position = new Vector3(15f, 0f, 6f);

				//Max Scores
				totalScores = 204;	
			break;

			//Hard Level
			case (Difficulty.HARD):
				for(int l = 0; l < easyObjects.Length; l++)
				{
					easyObjects[l].SetActive(false);
				}
				for(int n = 0; n < normalObjects.Length; n++)
				{
					normalObjects[n].SetActive(false);
				}
				for(int h = 0; h < hardObjects.Length; h++)
				{
					hardObjects[h].SetActive(true);
				}

				//Position
				playerMovement.transform.position = new Vector3(15f, 0f, 8f);

				//Max Scores
				totalScores = 240;
			break;
		}

		//Scores
		scores = scoreManager.GetComponentsInChildren<Score>();

		//Transition
		mixer.TransitionToSnapshots(snapshots, pauseWeights, 1f);

		//Start Game
		SetStart();
	}

	void Update()
	{
		//Behaviour
		switch(gameplayState)
		{
			//Behaviour
			case (GameplayState.START):
			// StartBehaviour reacts only to touches that begin, and only on Android or in the
			// editor.
			StartBehaviour();
			break;

			//Behaviour
			case (GameplayState.GAMEPLAY):
			GameplayBehaviour();
			break;

			//Behaviour
			case (GameplayState.PAUSE):
			PauseBehaviour();
			break;

			//Behaviour
			case (GameplayState.END):
			EndBehaviour();
			break;

			//Behaviour
			case (GameplayState.WIN):
			WinBehaviour();
			break;
		}
	}


	//State -----------
	void StartBehaviour()
	{
		//Android
		if(Application.platform == RuntimePlatform.Android || Application.isEditor)
		{
			//Touches
			foreach (Touch touch in Input.touches)
			{
				//Began
				if(touch.phase == TouchPhase.Began)
				{
					//Start Gameplay
					SetGameplay();
				}
			}
		}
	}

	/// <summary>
	/// Runs only in GAMEPLAY, so the timer and bonus counters freeze while paused or finished. The
	/// steps still finish this frame after SetPause or SetWin change the state.
	/// </summary>
	void GameplayBehaviour()
	{
		//Bonus Delay
		if(!delayDone)
		{
			startCounter += Time.deltaTime;
			if(startCounter >= startDelay)
			{
				startCounter = 0f;
				delayDone = true;
				InitBonus();
			}
		}

		//Pause
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SetPause();
		}

		//Gameplay Time
		gameplayTime += Time.deltaTime;

		//Win Scores
		if(playerScore >= totalScores)
		{
			SetWin();
		}

		//Check Bonus
		if(isBonus)
		{
			//Counter
			bonusCounter += Time.deltaTime;
			// DisableBonus also places the next bonus, so once the start delay has passed, bonuses
			// keep repeating for the rest of play.
			if(bonusCounter >= bonusTimer)
			{
				DisableBonus();
			}
		}
		else if(mainSource.volume < 1)
		{
			// Outside a bonus the main music climbs by 0.025 per frame, about 40 frames from the 0
			// that SetBonus sets to full.
			mainSource.volume += 0.025f;
		}

		//Check Display
		if(displayScore < playerScore)
		{
			// Example with displaySpeed 5: shown 10 and real 13 give min(15, 13) = 13, so the
			// label never overshoots; the branch below does the same downward.
			displayScore = Mathf.Min(displayScore + displaySpeed, playerScore);
			scoreLabel.text = displayScore.ToString() + " / " + totalScores.ToString();
		}
		else if(displayScore > playerScore)
		{
			displayScore = Mathf.Max(displayScore - displaySpeed, playerScore);
			scoreLabel.text = displayScore.ToString() + " / " + totalScores.ToString();
		}

		//Time Label
		timeLabel.text = gameManager.FormatTime(gameplayTime, true, 2f, false);
	}

	/// <summary>
	/// Escape in PAUSE quits to the menu; this class has no Escape path back to GAMEPLAY.
	/// </summary>
	void PauseBehaviour()
	{
		//Quit
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SetQuit();
		}
	}

	void EndBehaviour()
	{
		//Quit
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SetQuit();
		}
	}

	void WinBehaviour()
	{
		//Quit
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SetQuit();
		}
	}


	//Gameplay -----------
	public void SetStart()
	{
		//Scores
		playerScore = 0;

		//Stop Objects
		cameraMovement.enabled = false;
		// Disabling these components stops their Update, so the scene holds still until
		// SetGameplay enables the same set.
		playerMovement.enabled = false;
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemyMovement[e].enabled = false;
		}
		bonusMovement.enabled = false;
		lightColor.enabled = false;

		//UI
		gameplayUI.SetStart();

		//State
		gameplayState = GameplayState.START;
	}

	/// <summary>
	/// Mirrors the disables in SetStart, SetPause, SetEnd and SetWin; a new moving object must be
	/// added to all five to stay in step.
	/// </summary>
	public void SetGameplay()
	{
		//Start Objects
		cameraMovement.enabled = true;
		playerMovement.enabled = true;
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemyMovement[e].enabled = true;
		}
		bonusMovement.enabled = true;
		lightColor.enabled = true;

		//UI
		gameplayUI.SetGameplay();

		//Particles
		for(int p = 0; p < particles.Length; p++)
		{
			// Play resumes particles paused by the other Set methods from where they stopped.
			particles[p].Play();
		}

		//Scores
		SetScores(true);

		//Audio
		mixer.TransitionToSnapshots(snapshots, mainWeights, 1f);

		//State
		gameplayState = GameplayState.GAMEPLAY;
	}

	public void SetPause()
	{
		//Stop Objects
		cameraMovement.enabled = false;
		playerMovement.enabled = false;
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemyMovement[e].enabled = false;
		}
		bonusMovement.enabled = false;
		lightColor.enabled = false;

		//UI
		gameplayUI.SetPause();

		//Particles
		for(int p = 0; p < particles.Length; p++)
		{
			particles[p].Pause();
		}

		//Scores
		SetScores(false);

		//Audio
		mixer.TransitionToSnapshots(snapshots, pauseWeights, 1f);

		//State
		gameplayState = GameplayState.PAUSE;
	}

	public void SetEnd()
	{
		//Stop Objects
		cameraMovement.enabled = false;
		playerMovement.enabled = false;
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemyMovement[e].enabled = false;
		}
		bonusMovement.enabled = false;
		lightColor.enabled = false;

		//UI
		gameplayUI.SetEnd();

		//Particles
		for(int p = 0; p < particles.Length; p++)
		{
			particles[p].Pause();
		}

		//Scores
		SetScores(false);

		//Audio
		mixer.TransitionToSnapshots(snapshots, pauseWeights, 1f);

		//State
		gameplayState = GameplayState.END;
	}

	public void SetWin()
	{
		//Stop Objects
		cameraMovement.enabled = false;
		playerMovement.enabled = false;
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemyMovement[e].enabled = false;
		}
		bonusMovement.enabled = false;
		lightColor.enabled = false;

		//UI
		gameplayUI.SetWin(gameManager.FormatTime(gameplayTime, true, 2f, false));
		// SetTime gets the raw seconds, and its result decides whether recordObject is shown; the
		// label gets the same time formatted.
		newRecord = gameManager.SetTime(gameplayTime);
		if(newRecord)
		{
			recordObject.SetActive(true);
		}

		//Particles
		for(int p = 0; p < particles.Length; p++)
		{
			particles[p].Pause();
		}

		//Scores
		SetScores(false);

		//Audio
		mixer.TransitionToSnapshots(snapshots, pauseWeights, 1f);

		//State
		gameplayState = GameplayState.WIN;
	}

	public void SetQuit()
	{
		//Fade
		gameplayUI.mainFade.gameObject.SetActive(true);
		// GoMenu is delayed by 1 / fadeSpeed seconds, e.g. 0.5 s for fadeSpeed 2, so the menu
		// loads as the fade ends.
		gameplayUI.mainFade.SetFadeOut();

		//Menu
		Invoke("GoMenu",  (1 / gameplayUI.mainFade.fadeSpeed));

		//Game
		QuitGame();
	}

	void GoMenu()
	{
		SceneManager.LoadScene("menu");
	}

	public void QuitGame()
	{
		//Audio
		mixer.TransitionToSnapshots(snapshots, quitWeights, 1f);
	}


	//Bonus -----------
	public void SetBonus()
	{
		//Active
		isBonus = true;
		// Resets the bonus timer, sets canWork false on the enemies and player moveSpeed to 5
		// (DisableBonus restores 3), then mutes the main music and plays the bonus track.
		bonusCounter = 0f;

		//Enemies
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemy[e].canWork = false;
		}

		//Player Speed
		playerMovement.moveSpeed = 5;

		//Audio
		mainSource.volume = 0;
		bonusSource.Play();

		//UI
		gameplayUI.SetBonus();
	}

	void DisableBonus()
	{
		//Active
		isBonus = false;

		//Enemies
		for(int e = 0; e < enemyMovement.Length; e++)
		{
			enemy[e].canWork = true;
		}

		//Player Speed
		playerMovement.moveSpeed = 3;

		//Audio
		bonusSource.Stop();
		mainSource.volume = 1;

		//UI
		gameplayUI.DisableBonus();

		//Res
		InitBonus();
	}

	/// <summary>
	/// Places the bonus at a random whole-number point on the leg that ends at a random waypoint of
	/// a random route, so index 0 uses the leg from waypoint 3 to 0. Cases 0 and 3 read waypoint 3,
	/// so routes need at least four positions; an index above 3 matches no case and leaves the
	/// bonus where it was.
	/// </summary>
	void InitBonus()
	{
		//Activate Object
		bonusObject.SetActive(true);

		//Pos Random
		bonusMovement.currentRoute = Random.Range(0, routesManager.routesLength);
		bonusMovement.currentIndex = Random.Range(0, routesManager.GetRoute(bonusMovement.currentRoute).positionsLength);
		switch(bonusMovement.currentIndex)
		{
			//Rounded X
			case (0):
			// Example: waypoints at x 2 and 8 give a random x in that span, rounded, so 5.4
			// becomes 5; the float Random.Range accepts the bounds in either order.
			bonusObject.transform.position = new Vector3(Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(3).x, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(0).x)), 0f, Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(3).z, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(0).z)));
			break;

			//Rounded X
			case (1):
			bonusObject.transform.position = new Vector3(Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(0).x, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(1).x)), 0f, Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(0).z, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(1).z)));
			break;

			//Rounded X
			case (2):
			bonusObject.transform.position = new Vector3(Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(1).x, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(2).x)), 0f, Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(1).z, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(2).z)));
			break;

			//Rounded X
			case (3):
			bonusObject.transform.position = new Vector3(Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(2).x, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(3).x)), 0f, Mathf.Round(Random.Range(routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(2).z, routesManager.GetRoute(bonusMovement.currentRoute).GetPosition(3).z)));
			break;
		}
	}


	//References -----------
	public void AddScore(int value)
	{
		//Set Scores
		playerScore += value;
	}

	/// <summary>
	/// No lower bound: the score can go negative, and the display then counts down to it.
	/// </summary>
	public void RemoveScore(int value)
	{
		//Set Scores
		playerScore -= value;
	}

	void SetScores(bool state)
	{
		//Toggle Scores
		for(int s = 0; s < scores.Length; s++)
		{
			scores[s].enabled = state;
		}
	}
}
