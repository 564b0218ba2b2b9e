using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Single instance; a second manager destroys itself in Start.
    /// </summary>
    public static GameManager Instance;

    public int GameRound = 0;
    public int level;

    public bool EntryBlocked = false;

    public int RemainingCrates = 0;

    public GameObject forklift;

    public int BoxesLost = 0;

    public Transform levelEmpty; // reference to object to which level geometry is returned after displaying.

    private AudioSource musicSource; // the music source for the level.

    public List<LevelData> levels;
    private RoundData roundData;

    public float roundLeft;
    private float crateSpacing;
    public float crateTimeRemaining = 0;
    private int crateNum = 0;

    private bool movedToEmpty = false; // frag to say if the first level has been moved to the empty location.

    public List<AudioClip> soundtrack = new List<AudioClip>();

    private int loadedLevel = -1;

    public GameObject[] cratePrefab; // selector object, all crate in one.

    private InletScript inletScript; // reference to the inlet controller

    public GameObject LevelCompletePanel;
    public Text NextLevelTimer;
    public GameObject InGameMenu;
    public GameObject LosePanel;
    public GameObject WinPanel;

    private float levelCompleteTimer;
    private bool betweenLevels;
    private bool menuShowing;
    private bool gameOver;

    public float betweenLevelDelay = 10f;


    public bool ShouldUpdate
    {
        get
        {
            // All gameplay scripts stop updating while between levels, in the menu, or after game
            // over.
            return !betweenLevels && !menuShowing && !gameOver;
        }
    }

    public bool NoCrate
    {

        get
        {
            // True before any round is set up or once every crate of the current round has
            // spawned.
            return (roundData == null || crateNum >= roundData.roundCrates.Count);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Destroy is deferred, so Instance is still overwritten with this object below.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        Instance = this;
        level = GameSettings.startLevel;

        musicSource = forklift.AddComponent<AudioSource>();

        // Plays music for GameSettings.startLevel before the level is loaded in Update.
        StartLevel();
        LevelCompletePanel.SetActive(false);
        InGameMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(gameOver)
        {
            return;
        }

        if(betweenLevels)
        {
            UpdateLevelPanel();
            return;
        }

        if (menuShowing)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                menuShowing = false;
                InGameMenu.SetActive(false);
            }
            else
            {
                return;
            }

        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                menuShowing = true;
                InGameMenu.SetActive(true);
            }

        }


        // The game is lost on the fourth lost crate.
        if (BoxesLost > 3)
        {
            LosePanel.SetActive(true);
            gameOver = true;
            return;
        }

        // Only checked after the level has loaded, so RemainingCrates from the previous level
        // cannot trigger this.
        if (loadedLevel == level && RemainingCrates < 1) // if no crates remain, go to next level
        {
            level++;

            while (levelEmpty.childCount > 0) // remove all the level geometry to be replaced by the next level geometry when loaded
            {
                Transform child = levelEmpty.GetChild(0);
                child.SetParent(null);
                Destroy(child.gameObject);
            }

            CrateScript[] crates = FindObjectsOfType<CrateScript>(); // clear out leftover crates, they have all been used to win.
            foreach (CrateScript c in crates)
            {
                Destroy(c.gameObject);
            }

            // Levels are zero based, so passing the last index wins the game.
            if (level == levels.Count)
            {
                WinPanel.SetActive(true);
                gameOver = true;
                return;
                
            }

            LevelCompletePanel.SetActive(true);

            betweenLevels = true;
            levelCompleteTimer = betweenLevelDelay;

            return;
        }
        else if (loadedLevel != level) // if the loaded level doesn't match the current level, we need to change the level
        {
            // Additive load keeps this manager and the forklift; the new scene is not ready until
            // a later frame.
            SceneManager.LoadScene(levels[level].SceneName, LoadSceneMode.Additive); // load new level
            // Usually still finds the previous or no inlet here, so it is searched for again
            // later.
            inletScript = FindObjectOfType<InletScript>();

            loadedLevel = level;
            GameRound = 0;

            roundData = levels[level].roundData[GameRound]; // set up first round for level
            roundLeft = roundData.roundLength;
            RemainingCrates = levels[level].NumCrates;

            // Count plus one gaps place crates strictly inside the round; for example 30s with 2
            // crates spawns at 10s and 20s.
            crateSpacing = roundLeft / (roundData.roundCrates.Count + 1); // crates should be spread out the entire round, I mean ideally.
            crateTimeRemaining = crateSpacing;
            crateNum = 0;

            movedToEmpty = false;
            forklift.transform.position = new Vector3(levels[level].forkliftPosition.x, .1f, levels[level].forkliftPosition.y);
            StartLevel();
            return;
        }

        // sorting out the first level geometry, which is still at the sort of front-of-house position.
        // this happens here because until SceneManager.LoadScene returns, it's not really loaded.
        if (!movedToEmpty)
        {
            // The loaded level root is found by its "Level" tag and moved under levelEmpty so it
            // can be cleared later.
            GameObject go = GameObject.FindGameObjectWithTag("Level"); // not sure if FindObjectOfType works on disabled objects. This one needs to be disabled already :)
            if (go == null) // in case it's Androidened.
            {
                return;
            }

            go.transform.SetParent(levelEmpty);
            movedToEmpty = true;
        }

        CrateScript[] crs = FindObjectsOfType<CrateScript>(); // everything that exists at the moment must be real.
        foreach (CrateScript cs in crs)
        {
            cs.gameObject.tag = "Crate"; // auto-assign existing crates.
            // Layer 9 is assumed to be the "Crates" layer used by the raycasts.
            cs.gameObject.layer = 9;
        }


        crateTimeRemaining -= Time.deltaTime;
        roundLeft -= Time.deltaTime;

        if(roundLeft < 0) // move to next round of crates.
        {
            // find out if any crates scheduled for this round are left in the warehouse.
            CheckLeftoverCrates();
             

            GameRound++;
            // Throws if the level has no further round, so every level needs enough rounds to
            // finish its crates.
            roundData = levels[level].roundData[GameRound];

            roundLeft = roundData.roundLength;
            crateSpacing = roundLeft / (roundData.roundCrates.Count + 1);
            crateTimeRemaining = crateSpacing;
            crateNum = 0;
            return;

        }

        if(inletScript == null) // get the inlet controller back.
        {
            inletScript = FindObjectOfType<InletScript>();
        }

        // At most one crate spawns per frame; the surplus time is carried over by adding
        // crateSpacing.
        if (crateTimeRemaining < 0 && crateNum < roundData.roundCrates.Count) // if time is remaining and crates, spawn another.
        {
            crateTimeRemaining += crateSpacing;

            int rotation = 90*Random.Range(0, 4); // this rotates the crate so that the barcode sorts out to match the bar code on the outside of the crate
            // Modulo keeps the type a valid prefab index even with fewer prefabs than crate types.
            int index = (int)roundData.roundCrates[crateNum].type % cratePrefab.Length;

            // Spawned far below the floor until the inlet moves it onto the conveyor.
            GameObject go = Instantiate(cratePrefab[index], new Vector3(0, -100, 0), Quaternion.Euler(0, rotation, 0));
            CrateScript cs = go.GetComponent<CrateScript>();

            go.tag = "Crate";
            go.layer = 9;

            // ExitDelay counts rounds from spawn; a delay of 0 makes the crate due in its own
            // round.
            cs.ExitRound = GameRound + roundData.roundCrates[crateNum].ExitDelay;
            cs.ExitStation = roundData.roundCrates[crateNum].ExitStation;

            // Overwrites any crate the inlet has not yet taken, which is then never handled by the
            // inlet.
            inletScript.incomingCrate = go.transform;

            crateNum++;
        }

        // inlet blocked status for ui.
        if (inletScript != null)
        {
            EntryBlocked = inletScript.IsBlocked;
        }
        else
        {
            EntryBlocked = false;
        }
    }

    /// <summary>
    /// At most one crate is counted lost per round, however many are overdue.
    /// </summary>
    private void CheckLeftoverCrates()
    {
        bool lostOne = false;

        CrateScript[] crs = FindObjectsOfType<CrateScript>();
        foreach (CrateScript cs in crs)
        {
            if (cs.ExitRound == GameRound && !IsOutgoing(cs)) // before updating target round, see if we should lose one.
            {
                lostOne = true;
                // Overdue crates become due next round and can be lost again each round they stay.
                cs.ExitRound++; // crates remain in warehouse until sorted out by destroying pallets!
            }
        }
        if (lostOne)
        {
            BoxesLost++;
            if (inletScript != null)
            {
                inletScript.Buzz();
            }
        }
    }

    private bool IsOutgoing(CrateScript cs)
    {
        OutletScript[] oss = FindObjectsOfType<OutletScript>();
        foreach (OutletScript os in oss)
        {
            if (os.outgoingCrate == cs.transform)
            {
                return true;
            }
        }
        return false;
    }

    private void UpdateLevelPanel()
    {
        levelCompleteTimer -= Time.deltaTime;
        if(levelCompleteTimer < 0 || Input.GetAxis("Raise") > 0)
        {
            LevelCompletePanel.SetActive(false);
            betweenLevels = false;
            return;
        }

        // Whole seconds with two digits, for example 9.4 shows "09".
        NextLevelTimer.text = string.Format("{0:00}", levelCompleteTimer);
    }

    private void StartLevel()
    {
        musicSource.loop = true;
        // Cycles through the soundtrack when there are more levels than clips.
        musicSource.clip = soundtrack[level % soundtrack.Count]; // start up the level soundtrack
        musicSource.volume = GameSettings.MusicVolume;
        musicSource.Play();
    }


    // Pause menu button handlers.

    public void Resume()
    {
        menuShowing = false;
        InGameMenu.SetActive(false);
    }

    public void Restart()
    {
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    public void ToMenu()
    {
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
    }

    public void OnSoundChanged(float value)
    {
        GameSettings.SoundVolume = value;
    }

    public void OnMusicChanged(float value)
    {
        // Unlike the menu, this applies music volume live; sound volume is read when a sound next
        // plays.
        musicSource.volume = value;
        GameSettings.MusicVolume = value;
    }

}
