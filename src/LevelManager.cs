/*
 * Runs the level loop of a timed stage game. Start reads the save file, builds the level-select
 * menu and spawns the first level prefab. While the static isPlaying flag is true, Update counts
 * the timer down, dims the skybox and grows a particle effect near the end, and checks whether the
 * level has been cleared. A cleared level adds a time bonus, advances playerLevel, spawns the
 * prefab named by the level's levelConfig.nextLevel, and applies its ten-level tier's skybox,
 * music, ice wall and extra time. Running out of time calls Timeout, which either restarts the
 * level or, on the last life, resets everything to level 1. levelSetup starts a level chosen from
 * the menu, and the save file keeps the highest tier reached, which restartMenu turns into
 * unlocked buttons.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Generic level manager utilities/infrastructure
public class LevelManager : MonoBehaviour {

    //Level parent object in editor
    public GameObject startLevel;

    //Private transform, semi-globally used for attaching levels to the node
    private Transform toUse;

    //Public static game objects used in levels that are manipulated by clickable power manager
    public static GameObject currentLevel;
    /// <summary>
    /// Prefab that a timeout restart spawns again. Update replaces it with the cleared level's
    /// nextLevel, and levelSetup and a game over in Timeout set it back to startLevel.
    /// </summary>
    public static GameObject currentLevelPrefab;

    //3DText serialfields
    private GameObject TW, ST, SM, EM;

    //All the stuff that keeps track of the game
    public static bool isPlaying = false;
    /// <summary>
    /// Seconds left on the current level. It is set from levelConfig.timeLimit plus any tier bonus
    /// and reduced by Time.deltaTime on each playing frame. A value below zero triggers Timeout.
    /// </summary>
    private float timeLeft;
    /// <summary>
    /// Timeout takes one life per call and resets the count to 3 once it reaches 0, so the game
    /// ends on the third timeout.
    /// </summary>
    private int playerLives = 3;

    //All the UI stuff
    private GameObject timer;

    private GameObject livesLeftDisplay;

    //Other stuff that doesn't sit well with me being generic manipulated
    public GameObject iceWall, solidIce, movingIce;
    /// <summary>
    /// Public static flag that is true whenever playerLevel is above 30. It is recomputed on each
    /// level advance and in levelSetup, and Win clears it.
    /// </summary>
    public static bool activatePulsate = false;
    /// <summary>
    /// Per-frame state for the skybox fade in the last 8 seconds. Start sets it to 1.
    /// </summary>
    private float sceneExposure;
    /// <summary>
    /// Per-frame state for the particle size in the last 10 seconds. It is reset to 1 whenever 10
    /// or more seconds remain.
    /// </summary>
    private float vortexExposure;

    //Skyboxes/material serial fields
    public Material skybox1, skybox2, skybox3, skybox4, skybox5, skybox6;

    //Backgrounds Music
    public AudioClip bgmusic1, bgmusic2, bgmusic3, bgmusic4, bgmusic5, bgmusic6;

    /// <summary>
    /// Text of the save file as loaded by readGameData. It must parse as an integer, because
    /// writeGameData and restartMenu call int.Parse on it.
    /// </summary>
    public string progress;
    /// <summary>
    /// Current level number. Reaching 61 calls Win, and the number's range picks the tier in
    /// Update, Timeout and levelSetup.
    /// </summary>
    public static int playerLevel = 1;
    /// <summary>
    /// When this is above zero and isPlaying is true, Update starts that level through levelSetup,
    /// which sets it back to 0.
    /// </summary>
    public static int menuLevelSelect;
    public static float menuCageSelect;


    /// <summary>
    /// Saves only when the new stage number is higher than the saved stage, so replaying an
    /// earlier stage never lowers the save. Both strings must hold plain integers, or int.Parse
    /// throws a FormatException.
    /// </summary>
    private void writeGameData(string levelUp)
    {
        int savedStage = int.Parse(progress);
        int newStage = int.Parse(levelUp);
        if(newStage>savedStage)
        {
            // The file holds only the number and is overwritten each time. progress is updated as
            // well, so later comparisons and restartMenu see the new value without reading the
            // file again.
            File.WriteAllText(Application.dataPath + "/gameSave.txt", levelUp);
            progress = levelUp;
        }
        
    }

    /// <summary>
    /// Loads the stage number from gameSave.txt under Application.dataPath into progress. On a
    /// first run the file does not exist, so it is created with "0", and restartMenu then unlocks
    /// only the first button pair.
    /// </summary>
    private void readGameData()
    {
        if (File.Exists(Application.dataPath + "/gameSave.txt"))
        {
            progress = File.ReadAllText(Application.dataPath+ "/gameSave.txt");
        }
        else
        {
            progress = "0";
            File.WriteAllText(Application.dataPath + "/gameSave.txt", "0"); 
        }
    }

    /// <summary>
    /// Sets playerLevel and hands off to levelSetup, which assigns playerLevel again and builds the
    /// level.
    /// </summary>
    private void gameStart(int lvl)
    {
        playerLevel = lvl;
        levelSetup(lvl);
        
    }

    /// <summary>
    /// Re-enables the menu. The two menu planes' colliders and the first Wave/Cage pair are always
    /// enabled, and each further pair N is enabled only when the saved number exceeds N-1. For
    /// example, progress "3" unlocks pairs 1 to 3 and "7" unlocks all six. GameObject.Find returns
    /// only active objects, so every button and plane must be active or the GetComponent calls
    /// below fail on null.
    /// </summary>
    private void restartMenu()
    {
        GameObject Wave1 = GameObject.Find("Button_Wave1");
        GameObject Cage1 = GameObject.Find("Button_Cage1");
        GameObject Wave2 = GameObject.Find("Button_Wave2");
        GameObject Cage2 = GameObject.Find("Button_Cage2");
        GameObject Wave3 = GameObject.Find("Button_Wave3");
        GameObject Cage3 = GameObject.Find("Button_Cage3");
        GameObject Wave4 = GameObject.Find("Button_Wave4");
        GameObject Cage4 = GameObject.Find("Button_Cage4");
        GameObject Wave5 = GameObject.Find("Button_Wave5");
        GameObject Cage5 = GameObject.Find("Button_Cage5");
        GameObject Wave6 = GameObject.Find("Button_Wave6");
        GameObject Cage6 = GameObject.Find("Button_Cage6");
        GameObject.Find("StartMenuPlane").GetComponent<MeshCollider>().enabled=true;
        GameObject.Find("EnvMenuPlane").GetComponent<MeshCollider>().enabled=true;
        Wave1.GetComponent<BoxCollider>().enabled = true;
        Cage1.GetComponent<BoxCollider>().enabled = true;
        Wave1.GetComponent<Transform>().localScale= new Vector3(0.01f, 0.01f, 0.01f);
        Cage1.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);

        // progress is parsed again at each check, so a non-integer save throws a FormatException
        // here before any later pair is handled.
        if(int.Parse(progress)>1)
        {
            Wave2.GetComponent<BoxCollider>().enabled = true;
            Cage2.GetComponent<BoxCollider>().enabled = true;
            Wave2.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Cage2.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
        if (int.Parse(progress) > 2)
        {
            Wave3.GetComponent<BoxCollider>().enabled = true;
            Cage3.GetComponent<BoxCollider>().enabled = true;
            Wave3.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Cage3.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
        if (int.Parse(progress) > 3)
        {
            Wave4.GetComponent<BoxCollider>().enabled = true;
            Cage4.GetComponent<BoxCollider>().enabled = true;
            Wave4.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Cage4.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
        if (int.Parse(progress) > 4)
        {
            Wave5.GetComponent<BoxCollider>().enabled = true;
            Cage5.GetComponent<BoxCollider>().enabled = true;
            Wave5.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Cage5.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
        if (int.Parse(progress) > 5)
        {
            Wave6.GetComponent<BoxCollider>().enabled = true;
            Cage6.GetComponent<BoxCollider>().enabled = true;
            Wave6.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Cage6.GetComponent<Transform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
    }

    // Use this for initialization
    void Start () {
        //read data from previous game save
        readGameData();
        // Clears any menu choice so the first playing frame does not jump to a selected level.
        menuLevelSelect = 0;
        // Must run after readGameData, because it parses progress to decide which button pairs to
        // enable.
        restartMenu();

        GameObject.Find("Button_Wave1").GetComponent<Text>().color = Color.white;
        GameObject.Find("Button_Cage1").GetComponent<Text>().color = Color.white;
        

        //Static exposures to maintain skybox lighting parameters
        sceneExposure = 1;
        vortexExposure = 1;

        //Correctly sets up skybox, music and title for level 1
        RenderSettings.skybox = skybox1;
        RenderSettings.skybox.SetFloat("_Rotation", 180f);
        RenderSettings.skybox.SetFloat("_Exposure", 1f);
        // The clip comes from the LevelManager on the object named EventSystem and plays through
        // that object's AudioSource. Later tier changes compare clip names against the same
        // component's bgmusic fields.
        GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1;
        GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();



        //Attach serialFields to their respective game objects
        timer = GameObject.Find("TimerText");
        TW = GameObject.Find("TypeWritter");
        ST = GameObject.Find("TitleText");
        // SM and EM are hidden by levelSetup at scale zero. Timeout on a game over and Win show
        // them again at 0.66.
        SM = GameObject.Find("StartMenu");
        EM = GameObject.Find("EnvMenu");
        // Start always begins from startLevel, and Update then follows each levelConfig.nextLevel
        // in turn.
        currentLevelPrefab = startLevel;

        livesLeftDisplay = GameObject.Find("LivesText");

        livesLeftDisplay.GetComponent<Text>().text = "Lives: " + playerLives.ToString();


        //Sets current level to world space origin and sets timer based on that level's prefered time
        currentLevel = Instantiate(currentLevelPrefab, Vector3.zero, Quaternion.identity);
        // isPlaying is not set here, so the timer does not run until something sets the static
        // flag to true.
        timeLeft = currentLevel.GetComponent<levelConfig>().timeLimit;
    }

    //What occurs when the level timer runs out
    public void Timeout()
    {
        // Clearing the flag stops later frames of Update from counting down or checking for a
        // clear until the flag is set again.
        isPlaying = false;
        playerLives -= 1;
        // Undoes Update's end-of-timer effects by restoring full skybox exposure and particle size
        // 1.
        RenderSettings.skybox.SetFloat("_Exposure", 1f);
        GameObject.Find("BlackHoleGravity").GetComponent<ParticleSystem>().startSize = 1f;
        // Objects tagged "ball" are removed in both outcomes.
        destroyBalls();
        // Lives are restored only here on a game over and in Win, not when a level is cleared, so
        // three timeouts anywhere in a run end it.
        if (playerLives==0)
        {
            // Game over puts the run back to level 1: lives, timer, prefab chain, level object,
            // HUD texts (score and balls shown as 0), ice wall, skybox and music, with
            // BallStrike.resetGame called as well.
            playerLives = 3;
            BallStrike.resetGame();
            timeLeft = startLevel.GetComponent<levelConfig>().timeLimit;
            currentLevelPrefab = startLevel;
            Destroy(currentLevel);
            playerLevel = 1;
            currentLevel = Instantiate(startLevel, Vector3.zero, Quaternion.identity);
            livesLeftDisplay = GameObject.Find("LivesText");
            livesLeftDisplay.GetComponent<Text>().text = "Lives: " + playerLives.ToString();
            GameObject.Find("LevelText").GetComponent<Text>().text = "Level: " + playerLevel.ToString();
            GameObject.Find("ScoreText").GetComponent<Text>().text = "Score:  " + 0;
            timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
            GameObject.Find("BallsText").GetComponent<Text>().text = "Balls:  " + 0;
            Destroy(iceWall);
            RenderSettings.skybox = skybox1;
            RenderSettings.skybox.SetFloat("_Rotation", 180f);
            GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1;
            GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            ST.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            ST.GetComponent<Text>().text = "<color=#00ff00>GAME OVER</color>\n\n<color=white><size=20>Pull trigger to restart</size></color>";
            // The save is read again and the menu rebuilt so that buttons unlocked during this run
            // become selectable. Both menus are then scaled back up from zero.
            readGameData();
            restartMenu();
            SM.transform.localScale=new Vector3(0.66f,0.66f,0.66f);
            EM.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

        }
        else
        {
            // Not a game over, so the current prefab is spawned again and the level restarts with
            // its full time limit plus the tier bonus below.
            Destroy(currentLevel);
            livesLeftDisplay = GameObject.Find("LivesText");
            livesLeftDisplay.GetComponent<Text>().text = "Lives: " + playerLives.ToString();
            currentLevel = Instantiate(currentLevelPrefab, Vector3.zero, Quaternion.identity);
            timeLeft = currentLevel.GetComponent<levelConfig>().timeLimit;
            // The restarted level gets its stage's bonus, 10 s per level for levels 11 to 30. For
            // example, level 15 gets +(15-10)*10 = 50 s on top of timeLimit.
            if ((playerLevel <= 20) & (playerLevel > 10))
            {
                Destroy(iceWall);
                iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
                timeLeft = timeLeft + (playerLevel - 10) * 10;
            }
            else if ((playerLevel <= 30) & (playerLevel > 20))
            {
                Destroy(iceWall);
                iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
                timeLeft = timeLeft + (playerLevel - 20) * 10;
            }
            else if ((playerLevel <= 40) & (playerLevel > 30))
            {
                // Levels 31 to 40 change only the skybox and extra time. The old ice wall is
                // destroyed and no new one is spawned.
                Destroy(iceWall);
                RenderSettings.skybox = skybox4;
                timeLeft = timeLeft + (playerLevel - 30) * 10;
            }
            else if ((playerLevel <= 50) & (playerLevel > 40))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox5;
                iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
                // From level 41 the bonus is 15 s per level, so level 45 restarts with timeLimit +
                // (45-40)*15 = 75 s extra.
                timeLeft = timeLeft + (playerLevel - 40) * 15;
            }
            else if ((playerLevel <= 60) & (playerLevel > 50))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox6;
                iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
                timeLeft = timeLeft + (playerLevel - 50) * 15;
            }

            // Levels 1 to 10 match no branch above, so they restart with the bare timeLimit and
            // keep the current skybox and ice wall.
            timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
            GameObject.Find("BlackHoleGravity").GetComponent<ParticleSystem>().startSize = 1f;
            ST.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            ST.GetComponent<Text>().text = "<color=#00ff00>Timed Out!</color>\n\n<color=white>Level Restarted</color>";
        }
        

    }

    //what you do when you finish the game
    public void Win()
    {
        // Resets a finished run to level 1 much like a game over in Timeout, but with a victory
        // message and with activatePulsate cleared. It re-enables the two menu planes but not the
        // level buttons. Its callers write the save "7" right after it returns.
        playerLives = 3;
        BallStrike.resetGame();
        timeLeft = startLevel.GetComponent<levelConfig>().timeLimit;
        Destroy(currentLevel);
        playerLevel = 1;
        activatePulsate = false;
        currentLevel = Instantiate(startLevel, Vector3.zero, Quaternion.identity);
        livesLeftDisplay = GameObject.Find("LivesText");
        livesLeftDisplay.GetComponent<Text>().text = "Lives: " + playerLives.ToString();
        GameObject.Find("LevelText").GetComponent<Text>().text = "Level: " + playerLevel.ToString();
        GameObject.Find("ScoreText").GetComponent<Text>().text = "Score:  " + 0;
        timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
        GameObject.Find("BallsText").GetComponent<Text>().text = "Balls:  " + 0;
        ST.GetComponent<Text>().text = "<color=#00ff00><size=72>#Awesome!</size>\n<size=30>You saved the planet\nor something.</size>\n\n<color=#ffffff><size=24>To be continued...</size></color>\n\n<size=24>Pull trigger to restart</size></color>";
        Destroy(iceWall);
        RenderSettings.skybox = skybox1;
        RenderSettings.skybox.SetFloat("_Rotation", 180f);
        RenderSettings.skybox.SetFloat("_Exposure", 1f);
        SM.transform.localScale=new Vector3(0.66f,0.66f,0.66f);
        EM.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        GameObject.Find("StartMenuPlane").GetComponent<MeshCollider>().enabled = true;
        GameObject.Find("EnvMenuPlane").GetComponent<MeshCollider>().enabled = true;
        GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1;
        GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
    }


    


    // Update is called once per frame
    void Update () {
        //Timer and level end-condition watcher
        if (isPlaying)
        {
            // A menu choice is started at the top of a playing frame. levelSetup sets isPlaying to
            // false, but the rest of this block still runs this frame because the check above has
            // already passed.
            if (menuLevelSelect > 0) {
                levelSetup(menuLevelSelect);
            }
            timeLeft -= Time.deltaTime;

            //Black hole visual particle effects
            if (timeLeft < 8) {
                // Below 8 s the exposure is applied and then reduced by 1% of itself, so
                // successive frames apply 1, 0.99, 0.9801 and so on. At 8 s or more it returns to
                // 1.
                RenderSettings.skybox.SetFloat("_Exposure", sceneExposure);
                sceneExposure -= (sceneExposure * 0.01f);
            }
            else {
                sceneExposure = 1;
            }

            if (timeLeft < 10) {
                // Grows by a fixed 0.15 per frame, not per second. The first frame under 10 s
                // gives startSize (1 + 0.15) * 2 = 2.3.
                vortexExposure += (0.15f);
                GameObject.Find("BlackHoleGravity").GetComponent<ParticleSystem>().startSize = vortexExposure*2;
            }
            else {
                GameObject.Find("BlackHoleGravity").GetComponent<ParticleSystem>().startSize = 1;
                vortexExposure = 1;
            }
            //level lose condition
            if (timeLeft < 0)
            {
                // Timeout resets timeLeft and spawns a new level object, and this frame then goes
                // on to the display and the clear check using that new object.
                Timeout();
            }
            timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
            
            //win condition
                foreach (Transform child in currentLevel.GetComponentInChildren<Transform>(true)){
                    // GetComponentInChildren<Transform> returns currentLevel's own Transform
                    // first, and enumerating a Transform visits its direct children. The level
                    // therefore counts as cleared only when no direct child has children left, and
                    // any child that still has one ends this frame's Update here.
                    if (child.childCount != 0){
                        return;
                    }
                }
            
            //Assuming no child components, level is completed and move onto next
            //time bonus based on time left in level, current UI score is updated
            BallStrike.player1Score += (int)timeLeft * 100;
            GameObject.Find("ScoreText").GetComponent<Text>().text = "Score:  " + BallStrike.player1Score.ToString();
            
            // The cast binds before the multiplication, so 12.7 s left gives (int)12.7 * 100 =
            // 1200 bonus points, the same amount added to player1Score above.
            ST.GetComponent<Text>().text = "<color=#00ff00>Bonus Points: " + ((int)timeLeft * 100) + "</color>\n\n<color=white>Level: " + playerLevel.ToString() + "</color>";
            // From here the branches below use the next level's number. Clearing level 10 makes it
            // 11 and selects the 11 to 20 tier.
            playerLevel += 1;
            // The next prefab is read from the cleared level's levelConfig before that instance is
            // destroyed.
            currentLevelPrefab = currentLevel.GetComponent<levelConfig>().nextLevel;
            Destroy(currentLevel);
            if(playerLevel>30)
            {
                activatePulsate = true;
            }
            else
            {
                activatePulsate = false;
            }
            currentLevel = Instantiate(currentLevelPrefab, Vector3.zero, Quaternion.identity);
            timeLeft = currentLevel.GetComponent<levelConfig>().timeLimit;
            // Play stops after each clear, so the next level's timer waits until isPlaying is set
            // to true again.
            isPlaying = false;
            ST.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            RenderSettings.skybox.SetFloat("_Exposure", 1f);

            //if the winning criteria met, updated them ice wall and skybox with new appropriate levels
            if (playerLevel<=10)
            {
                // Each tier branch destroys the old ice wall, sets its skybox and switches the
                // music only when the clip name differs, so one track keeps playing across levels
                // of the same tier. It then records the tier number 1 to 6 through writeGameData,
                // which keeps only the highest.
                Destroy(iceWall);
                RenderSettings.skybox = skybox1;
                RenderSettings.skybox.SetFloat("_Rotation", 180f);
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }
                writeGameData("1");
            }
            else if ((playerLevel <= 20) & (playerLevel > 10))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox2;
                RenderSettings.skybox.SetFloat("_Rotation", 0f);
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic2.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic2;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }

                iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
                // Level 11 gets 10 s extra and level 20 gets 100 s. Timeout and levelSetup use the
                // same formula.
                timeLeft = timeLeft + (playerLevel - 10) * 10;
                writeGameData("2");
            }
            else if ((playerLevel <= 30) & (playerLevel > 20))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox3;
                RenderSettings.skybox.SetFloat("_Rotation", 0f);
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic3.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic3;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }
                iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
                timeLeft = timeLeft + (playerLevel - 20) * 10;
                writeGameData("3");
            }
            else if ((playerLevel <= 40) & (playerLevel > 30))
            {
                Destroy(iceWall);
                // This tier writes no rotation and spawns no ice wall.
                RenderSettings.skybox = skybox4;
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic4.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic4;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }
                timeLeft = timeLeft + (playerLevel - 30) * 10;
                writeGameData("4");
            }
            else if ((playerLevel <= 50) & (playerLevel > 40))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox5;
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic5.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic5;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }
                iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
                // At 15 s per level, level 50 gets (50-40)*15 = 150 s extra.
                timeLeft = timeLeft + (playerLevel - 40) * 15;
                writeGameData("5");
            }
            else if ((playerLevel <= 60) & (playerLevel > 50))
            {
                Destroy(iceWall);
                RenderSettings.skybox = skybox6;
                if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic6.name)
                {
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic6;
                    GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
                }
                iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
                timeLeft = timeLeft + (playerLevel - 50) * 15;
                writeGameData("6");
            }

            // Clearing level 60 makes playerLevel 61, which matches no tier. Win resets to level
            // 1, and the save "7" unlocks all six button pairs on the next restartMenu.
            if (playerLevel == 61)
            {
                Win();
                writeGameData("7");

            }
                

            destroyBalls();
            // After Win these show level 1 and the start level's time limit.
            timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
            GameObject.Find("LevelText").GetComponent<Text>().text = "Level: " + playerLevel.ToString();
            // Clears the menu choice after each clear.
            menuLevelSelect = 0;
        }
    }

    /// <summary>
    /// Destroys every active object tagged "ball". FindGameObjectsWithTag throws if that tag is not
    /// defined in the project, and returns an empty array when nothing matches.
    /// </summary>
    private void destroyBalls()
    {
        GameObject[] ballArr = GameObject.FindGameObjectsWithTag("ball");
        foreach (GameObject ball in ballArr)
        {
            Destroy(ball);
        }
    }


    //Starts the level chosen from the menu
    private void levelSetup(int lvl)
    {
        //hide the menus and disable their buttons
        menuLevelSelect = 0;
        // lvl only sets playerLevel, and the object spawned is always startLevel. The chosen
        // number therefore decides the tier's skybox, music, ice wall, extra time and level label,
        // and Update then follows startLevel's nextLevel chain.
        playerLevel = lvl;
        currentLevelPrefab = startLevel;
        // Hides both menus at scale zero and turns the first Text under each one green. All twelve
        // button colliders and both plane colliders are then disabled so the hidden menus take no
        // clicks, and restartMenu turns them back on.
        SM.transform.localScale = Vector3.zero;
        SM.GetComponentInChildren<Text>().color = Color.green;
        EM.transform.localScale = Vector3.zero;
        EM.GetComponentInChildren<Text>().color = Color.green;
        GameObject.Find("Button_Wave1").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage1").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Wave2").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage2").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Wave3").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage3").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Wave4").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage4").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Wave5").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage5").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Wave6").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("Button_Cage6").GetComponent<BoxCollider>().enabled = false;
        GameObject.Find("StartMenuPlane").GetComponent<MeshCollider>().enabled = false;
        GameObject.Find("EnvMenuPlane").GetComponent<MeshCollider>().enabled = false;

        //Sets current level to world space origin and sets timer based on that level's prefered time

        Destroy(currentLevel);

        // Same rule as a level advance: pulsing is on above level 30.
        if (playerLevel > 30)
        {
            activatePulsate = true;
        }
        else
        {
            activatePulsate = false;
        }

        currentLevel = Instantiate(currentLevelPrefab, Vector3.zero, Quaternion.identity);
        timeLeft = currentLevel.GetComponent<levelConfig>().timeLimit;
        // As after a clear, the level waits with isPlaying false until the flag is set again.
        isPlaying = false;
        RenderSettings.skybox.SetFloat("_Exposure", 1f);

        if (playerLevel <= 10)
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox1;
            RenderSettings.skybox.SetFloat("_Rotation", 180f);
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic1;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }
        }
        else if ((playerLevel <= 20) & (playerLevel > 10))
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox2;
            RenderSettings.skybox.SetFloat("_Rotation", 0f);
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic2.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic2;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }

            iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
            // Unlike Update, these branches do not call writeGameData, so choosing a level from
            // the menu leaves the save unchanged. Only the level 61 case below writes "7".
            timeLeft = timeLeft + (playerLevel - 10) * 10;
        }
        else if ((playerLevel <= 30) & (playerLevel > 20))
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox3;
            RenderSettings.skybox.SetFloat("_Rotation", 0f);
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic3.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic3;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }
            iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
            timeLeft = timeLeft + (playerLevel - 20) * 10;
        }
        else if ((playerLevel <= 40) & (playerLevel > 30))
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox4;
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic4.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic4;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }
            timeLeft = timeLeft + (playerLevel - 30) * 10;
        }
        else if ((playerLevel <= 50) & (playerLevel > 40))
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox5;
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic5.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic5;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }
            iceWall = Instantiate(solidIce, Vector3.zero, Quaternion.identity);
            timeLeft = timeLeft + (playerLevel - 40) * 15;
        }
        else if ((playerLevel <= 60) & (playerLevel > 50))
        {
            Destroy(iceWall);
            RenderSettings.skybox = skybox6;
            if (GameObject.Find("EventSystem").GetComponent<AudioSource>().clip.name != GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic6.name)
            {
                GameObject.Find("EventSystem").GetComponent<AudioSource>().clip = GameObject.Find("EventSystem").GetComponent<LevelManager>().bgmusic6;
                GameObject.Find("EventSystem").GetComponent<AudioSource>().Play();
            }
            iceWall = Instantiate(movingIce, Vector3.zero, Quaternion.identity);
            timeLeft = timeLeft + (playerLevel - 50) * 15;
        }

        // Level 61 matches no tier, so Win resets the run to level 1 and the save records "7".
        if (playerLevel == 61)
        {
            Win();
            writeGameData("7");

        }


        destroyBalls();
        timer.GetComponent<Text>().text = "Timer: " + timeLeft.ToString("0.00");
        GameObject.Find("LevelText").GetComponent<Text>().text = "Level: " + playerLevel.ToString();
    }

}
