/*
 * Runs a level from its start to its result. Awake chooses the input control, prepares the player
 * controller and activates the level object matching the saved index, then starts the GUI. Update
 * is a small state machine on the static gameState: PREPARE_GAME waits 5 s and starts the first
 * spot, GAME runs the clock, and LEVEL_COMPLETE waits 2 s and then calls resultGame. Hit and kill
 * callbacks fill counters that resultGame turns into money, score, stars and saved records. Pause
 * and resume swap the state through prevGameState.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviourSingleton<GameLogic>
{
	public PlayerMove playerMove;
	public TargetsManager targetsManager;
    public static GameState prevGameState = GameState.PREPARE_GAME;
    public static GameState gameState = GameState.PREPARE_GAME;

	//Bullet decal
	public GameObject prefabBulletDecal;

	//Target marker
	public GameObject prefabMarker;

	public GameObject prefabBulletParticles;
	public GameObject prefabBulletTargetParticles;

	public GamePlayerController gamePlayerController { get; private set; }

    private float prepareTime = 5f;
    private float levelCompleteTime = 2f;

	private int targetHits;		    //Кол-во попаданий по человеку
	private int totalShots;		    //Кол-во всех выстрелов
	private int enemyKilled;				//Кол-во убитых целей
	private int headShots;		    //Кол-во попаданий в голову
	private int moneyForLevelInc;	//Кол-во денег за уровень
	private int hostageKilled;		//Кол-во заложников, которых убил игрок
	private int hostageMoneyPenalty;//наказание за убитого заложника
	private int accuracyMoneyBonus;	//бонус за точность
	private int enemyScore;			//Кол-во очков за 1 заспавнненного противника
	private int scoresForLevel;		//Кол-во очков за уровень

	public int enemyCount;			//Кол-во необходимых целей за уровень (в Дальнейшем рассчитывается в процентном соотношении)

	private int baseMoneyForLevel;			//Кол-во денег за уровень

	    /// <summary>
	    /// The sum of kill scores from onEnemyKill, which is the base for both the level score and
	    /// the star thresholds.
	    /// </summary>
	    private float TotalEnemyScores;



	    /// <summary>
	    /// Counts only time spent in the GAME state; it is shown as the clock and saved as the best
	    /// time.
	    /// </summary>
	    private float playedTime;
	//Camera
	public Camera cameraMain { get; private set; }
	public Camera cameraNGUI { get; private set; }

	public int LevelScores {get; private set;}

	public GameObject currentLevel;
	public List<GameObject> levels = new List<GameObject>();

	/// <summary>
	/// One-shot gates set by setCountersToOneShot; each callback adds its gate value and then sets
	/// it to zero.
	/// </summary>
	private int onTargetHitCount;
	private int onHostageKilledCount;
	private int onHeadShotCount;

	public int currentSpotIndex { get; private set;}

	void Awake()
	{
		cameraMain = Camera.main;
		cameraNGUI = GameObject.Find("/UI Root/Camera").camera;
		gameState = GameState.PREPARE_GAME;
		currentSpotIndex = 1;

        //Setting Joystick or Tap Area
        MonoBehaviourSingleton<GUIManager>.Instance.guiGame.joystick.gameObject.SetActive(!PlayerData.IsScreenControll);
        // Exactly one of the joystick and the tap area is active, chosen by the saved control
        // setting.
        MonoBehaviourSingleton<GUIManager>.Instance.guiGame.tapArea.gameObject.SetActive(PlayerData.IsScreenControll == true);

		gamePlayerController = GameObject.Find("/Player Controller").GetComponent<GamePlayerController>();
		gamePlayerController.initialize();
		for(int i = 0; i < levels.Count; i++)
		{
			// Levels are matched by the number after the first five characters of their name,
			// minus one, so a name such as "Level12" gives index 11.
			int index = int.Parse(levels[i].name.Substring(5)) - 1;
			if(Saves.CurrentLevelIndex == index)
			{
				currentLevel = levels[i];
				currentLevel.gameObject.SetActive(true);
				playerMove.moveNext();
			}
			else
			{
				if(levels[i] != null)
					levels[i].gameObject.SetActive(false);
			}
		}

        initStatisticParams();

		MonoBehaviourSingleton<GUIManager>.Instance.initialize();
        MonoBehaviourSingleton<SoundManager>.Instance.playPrepare();
	}

    public Vector3 screenToNguiPosition(Vector3 screenPos)
    {
        return cameraNGUI.ScreenToWorldPoint(screenPos);
    }

	public bool isShotGun()
	{
		return Saves.currentSavesWeapon.weaponType == WeaponType.SHOTGUN;
	}

	//Statistic counters

	public void setCountersToOneShot()
	{
		// After this arming, each of the three callbacks counts once, and further calls add 0
		// until the next arming.
		onHeadShotCount = 1;
		onHostageKilledCount = 1;
		onTargetHitCount = 1;
	}

	public void onHeadShot()
	{
		headShots += onHeadShotCount;
		onHeadShotCount = 0;
	}

	public void onHostageKilled()
	{
		hostageKilled += onHostageKilledCount;
		onHostageKilledCount = 0;
		// A third killed hostage ends the level, and resultGame later marks it as failed.
		if(hostageKilled >= 3)
		{
			onLevelComplete();
		}
	}

	public void onTargetHit()
	{
		targetHits += onTargetHitCount;
		onTargetHitCount = 0;
	}

	public void onPlayerShoot()
	{
		totalShots++;
	}

	public void onEnemyKill(bool isHead, TargetController tc)
	{
		enemyKilled++;

		//Scores: movable with hostage, movable, with hostage, static
		float[] typeScores = null;
		if(tc.targetType == TargetType.TYPE1)
		{
			typeScores = new float[] { 47f, 35f, 23f, 11f };
		}
		else if(tc.targetType == TargetType.TYPE2)
		{
			typeScores = new float[] { 62.51f, 46.55f, 30.59f, 14.63f };
		}
		else if(tc.targetType == TargetType.TYPE3)
		{
			typeScores = new float[] { 83.1383f, 61.9115f, 40.6847f, 19.4579f };
		}

		float killScore = 0f;
		if(typeScores != null)
		{
			int scoreIndex;
			// For example, a movable TYPE2 target without a hostage uses index 1, which is 46.55
			// points, doubled to 93.1 for a head kill. Target types other than these three give 0
			// points.
			if(tc.isMovable)
				scoreIndex = tc.isWithHostage ? 0 : 1;
			else
				scoreIndex = tc.isWithHostage ? 2 : 3;

			killScore = typeScores[scoreIndex];
			if(isHead)
			{
				killScore *= 2f;
			}
		}
		TotalEnemyScores += killScore;
	}

	//Level settings

	public bool hostageAvailable()
	{
		// Compares the one-based level number, so hostages appear from the fifteenth level on.
		return Saves.CurrentLevelIndex + 1 >= 15;
	}

	public bool hostageWithZombieAvailable()
	{
		return Saves.CurrentLevelIndex + 1 >= 5;
	}

	public int getTargetTypeCount()
	{
		int levelNumber = Saves.CurrentLevelIndex + 1;
		// Levels 1 to 9 use one target type, levels 10 to 19 use two, and level 20 and above use
		// three.
		if(levelNumber >= 20)
			return 3;
		if(levelNumber >= 10)
			return 2;
		return 1;
	}

	public float getTargetHealth(TargetType targetType)
	{
		switch(targetType)
		{
			case TargetType.TYPE1:
				// Health grows by 2.5 per level, and each later type is offset to start from its
				// base at the index where it first appears; for example, TYPE2 has 45 at index 9
				// and 47.5 at index 10.
				return 15f + Saves.CurrentLevelIndex * 2.5f;
			case TargetType.TYPE2:
				return 45f + (Saves.CurrentLevelIndex - 9) * 2.5f;
			case TargetType.TYPE3:
				return 75f + (Saves.CurrentLevelIndex - 19) * 2.5f;
			default:
				return 1f;
		}
	}

	public void initializeNextSpot()
	{
		targetsManager.initializeSpot();
		// The index moves on only after targetsManager has set up the spot.
		currentSpotIndex++;
	}

	private void initStatisticParams()
	{
		moneyForLevelInc = 125;
		hostageMoneyPenalty = 300;
		accuracyMoneyBonus = 50;
		enemyScore = 200;
		scoresForLevel = 1000;


		baseMoneyForLevel = 250;

		//MoneyForLevel = 250 + 125*N
	}

	void Update()
	{
        // None of these branches match during PAUSE, so the prepare timer, the completion timer
        // and the clock all freeze while the game is paused.
        if (gameState == GameState.PREPARE_GAME)
        {
            prepareTime -= Time.deltaTime;
            if (prepareTime <= 0 && gameState == GameState.PREPARE_GAME)
            {
                gameState = GameState.GAME;
                initializeNextSpot();
            }
        }

        if (gameState == GameState.LEVEL_COMPLETE)
        {
            levelCompleteTime -= Time.deltaTime;
            if (levelCompleteTime <= 0)
            {
                // resultGame switches the state to GAME_RESULT, so this branch calls it only once.
                resultGame();
            }
        }

		if(gameState == GameState.GAME)
		{
			playedTime += Time.deltaTime;
			// For example, 75.374 s gives 1 minute and 15 seconds, shown as "1:15", and the
			// fraction 0.374 is formatted as "0.37" and trimmed to ".37".
			int min = Mathf.FloorToInt(playedTime / 60);
			int sec = Mathf.FloorToInt(playedTime % 60);
			float ms = playedTime - Mathf.FloorToInt(playedTime);
			MonoBehaviourSingleton<GUIManager>.Instance.guiGame.labelTime.text = min + ":" + sec.ToString().PadLeft(2, '0');
			MonoBehaviourSingleton<GUIManager>.Instance.guiGame.labelTimeMilliseconds.text = ms.ToString("F2").Substring(1);

			MonoBehaviourSingleton<GUIManager>.Instance.guiGame.aim.gameObject.SetActive(gamePlayerController.isNormalAimType);
		}


		// Runs in every state, so the bullet icons follow the weapon ammo even while the game is
		// paused.
		MonoBehaviourSingleton<GUIManager>.Instance.guiGame.setBulletsCount(MonoBehaviourSingleton<WeaponBase>.Instance.GetAmmo());

		// The Space key moves the player straight to the next spot.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			playerMove.moveNext();
		}

		debugData();
	}

	/// <summary>
	/// Rebuilds the stats text in txtInfo on every frame.
	/// </summary>
	private void debugData()
	{
		string info = "Money For Level: " + moneyForLevelInc + 
			"\r\nHostage Money Penalty: " + hostageMoneyPenalty + 
			"\r\nAccuracy Money Bonus: " + accuracyMoneyBonus + 
				"\r\nEnemy Scores: " + enemyScore + 
				"\r\nScores For Level: " + scoresForLevel +
				"\r\nBase money for Level: " + baseMoneyForLevel +

				"\r\n\r\nEnemies Killed: " + enemyKilled +
				"\r\nHeadShots: " + headShots +
				"\r\nHostage Killed: " + hostageKilled +
				"\r\nTarget Hits: " + targetHits +
				"\r\nTotal Shots: " + totalShots;

		MonoBehaviourSingleton<GUIManager>.Instance.guiGame.txtInfo.text = info;
	}

	public void pauseGame()
	{
        // Storing the earlier state lets resumeGame go back to either the countdown or play,
        // whichever was running.
        prevGameState = gameState;
		gameState = GameState.PAUSE;
		MonoBehaviourSingleton<GUIManager>.Instance.showPause();
		iTween.Pause();
		MonoBehaviourSingleton<SoundManager>.Instance.pause();
		gamePlayerController.pause();
	}

	public void resumeGame()
	{
		gameState = prevGameState;
		// showGuiGame hides every panel, including the pause panel, before it shows the HUD.
		MonoBehaviourSingleton<GUIManager>.Instance.showGuiGame();
		iTween.Resume();
        MonoBehaviourSingleton<SoundManager>.Instance.resume();
		gamePlayerController.resume();
	}

    public void onLevelComplete()
    {
        gameState = GameState.LEVEL_COMPLETE;
    }

	private void resultGame()
	{
		// Set first, so that Update leaves the LEVEL_COMPLETE branch and this method runs only
		// once.
		gameState = GameState.GAME_RESULT;
		MonoBehaviourSingleton<GUIManager>.Instance.showResult();

		//Get result data

		//Level passed
		bool levelPassed = (float)enemyKilled / enemyCount >= 0.7f && hostageKilled < 3;

		float accuracy = totalShots > 0 ? (float)targetHits / totalShots : 0f;
		// Money per enemy is (250 + 125 × level index) / enemyCount, and a head shot is worth half
		// a kill. For example, with index 2, 10 enemies, 8 kills, 4 head shots, no hostages and
		// accuracy 0.5, the result is 50 × 10 + 25 = 525.
		int totalMoneyForLevel = Mathf.FloorToInt(
			(float)(baseMoneyForLevel + moneyForLevelInc * Saves.CurrentLevelIndex) / enemyCount
			* (enemyKilled + 0.5f * headShots)
				- hostageKilled * hostageMoneyPenalty
				+ accuracyMoneyBonus * accuracy);

		//Level failed
		if(!levelPassed)
		{
			// A failed level keeps 5% of the money, floored, so 525 becomes 26.
			totalMoneyForLevel = Mathf.FloorToInt(totalMoneyForLevel*0.05f);
		}

		LevelScores = Mathf.FloorToInt(TotalEnemyScores * accuracy);

		//Get Stars count
		int starsCount = -1;

		//Level passed
		if(levelPassed)
		{
			// LevelScores is TotalEnemyScores times accuracy, so the thresholds depend only on
			// accuracy. About 67.5% or more earns three stars, 33.75% or more earns two, and
			// anything lower earns one.
			float threeStar = TotalEnemyScores * 1.35f * 0.5f;
			float twoStar = TotalEnemyScores * 0.75f * 0.45f;
			if(LevelScores >= threeStar)
			{
				starsCount = 3;
			}
			else if(LevelScores >= twoStar)
			{
				starsCount = 2;
			}
			else
			{
				starsCount = 1;
			}
		}

		GUIGameResult guiResult = MonoBehaviourSingleton<GUIManager>.Instance.guiGameResult;

        guiResult.containerFiled.SetActive(!levelPassed);

		guiResult.labelAccuracy.text = Mathf.FloorToInt(accuracy*100).ToString() + "%";
		guiResult.labelTime.text = levelPassed? MonoBehaviourSingleton<GUIManager>.Instance.guiGame.labelTime.text : "FAILED";
		guiResult.labelMoney.text = totalMoneyForLevel.ToString();
		guiResult.labelScore.text = levelPassed? LevelScores.ToString() : "FAILED";
		guiResult.labelTargets.text = enemyKilled + "/" + enemyCount;
		guiResult.labelHeadshots.text = headShots.ToString();
		
		//Setting new record
		int prevScore  = Saves.CurrentLocationSaves.CurrentLevelScore;
		// Only a passed level can set a new best score.
		bool isNewRecord = levelPassed && prevScore < LevelScores;
		if(isNewRecord)
		{
			Saves.CurrentLocationSaves.CurrentLevelScore = LevelScores;
		}

		//Setting stars count
		PlayerData.Money += totalMoneyForLevel;
		int prevStarsCount = Saves.currentSavesWeapon.getStarsCount(Saves.CurrentLocationIndex, Saves.CurrentLevelIndex);
		// A failed level keeps -1, which never beats a saved count, so stars are stored only when
		// a pass improves on them.
		if(prevStarsCount < starsCount)
		{
			Saves.currentSavesWeapon.setStarsCount(Saves.CurrentLocationIndex, Saves.CurrentLevelIndex, starsCount);
		}

		//Setting Total Money Earned
		Saves.TotalMoney += totalMoneyForLevel;

		//Setting time
		float prevTime = Saves.CurrentLocationSaves.CurrentLevelTime;
		// A saved time of 0 counts as no record yet.
		if(levelPassed && (prevTime == 0 || prevTime > playedTime))
		{
			Saves.CurrentLocationSaves.CurrentLevelTime = playedTime;
		}
        // Saves once, after the score, money, stars and time have all been updated.
        Saves.Save();

        // Shows LevelScores only when it was saved as the new record; otherwise it shows the
        // stored best score.
        guiResult.labelBestScore.text = isNewRecord ? LevelScores.ToString() : prevScore.ToString();
        guiResult.initializeGUI(starsCount, isNewRecord);
        if (levelPassed) MonoBehaviourSingleton<SoundManager>.Instance.play("Winner");
        else MonoBehaviourSingleton<SoundManager>.Instance.play("Looser");
	}

	public void loadMenu()
	{
		MonoBehaviourSingleton<GUIManager>.Instance.fade.gameObject.SetActive(true);
		MonoBehaviourSingleton<GUIManager>.Instance.fade.alpha = 0;
		// Fades the cover to opaque over 0.7 s, and only after that does continueLoadMenu switch
		// scenes, so the load happens behind the cover.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(MonoBehaviourSingleton<GUIManager>.Instance.fade.gameObject, 0.7f, 1f);
		tweenAlpha.eventReceiver = gameObject;
		tweenAlpha.callWhenFinished = "continueLoadMenu";
	}

	private void continueLoadMenu()
	{
        // Tells the menu scene which window to open.
        PlayerData.StartWindow = EWindowType.SIMULATION;
		Application.LoadLevel("Main");
	}
}
