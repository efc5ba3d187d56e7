/*
 * Runs the game's menus, level flow, scoring, time limit and settings from one component, driving
 * the global Detail1 and Detail2 shader colors and the UI panels. Menu buttons call LevelMenu,
 * SelectLevel, SettingsMenu, HighscoreMenu or MainMenu. Each of these shows the transition panel,
 * uses Invoke to swap panels 0.25 s later, and hides the transition after 1.3 to 1.5 s. While
 * gameUI is active, Update advances the meters and the time bar until GameOver. GameOver saves,
 * records a highscore by level, row and column, and resets the run through wheelScript.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

public class gameManager : MonoBehaviour {

    /// <summary>
    /// Indexed by curLevel on level select and by curHSTab on the highscore screen, so it needs at
    /// least five entries.
    /// </summary>
    public BackgroundColor[] bgColors;
    public wheel wheelScript;
    //Difficulty multiplier. Used to calculate player speed.
    [HideInInspector]
    public static float difficulty = 1f;
    public Sprite[] backgrounds;
    public SpriteRenderer curBackground;
    public List<Level> levels;
    public List<levelRow> rows;
    /// <summary>
    /// Highscore column chosen by SetColumn; UpdateScore maps 0, 1 and 2 to the x, y and z of a
    /// Highscore entry.
    /// </summary>
    int curColumn;
    public List<GameObject> slotCountIcons;

    public TextMeshProUGUI levelText;
    [HideInInspector]
    public int curLevel;
    [HideInInspector]
    public int curSubLevel;
    [HideInInspector]
    public int unlockedLevels;
    [HideInInspector]
    public List<int> completed;
    public RectTransform speedMeter;
    public RectTransform progressMeter;
    [HideInInspector]
    public float progress;
    //Player score
    public int score;
    //Text handling score
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI gameOverScore;
    public Animator scoreAnim;
    public TextMeshProUGUI[] levelHeaders;
    /// <summary>
    /// Fraction of the time limit used; at 1 the run ends.
    /// </summary>
    public float timeBuffer;
    //Visible time bar on-screen
    public Transform timeBar;

    public Color[] menuColors = new Color[2];

    //~~~~~ Menu elements ~~~~~
    public GameObject transition;
    public GameObject sfxObj;
    public GameObject gameUI;
    public GameObject scoreDisplay;
    public GameObject continueMenu;
    public GameObject retryMenu;
    public GameObject mainMenu;
    public GameObject levelSelect;
    public GameObject prevButton;
    public GameObject nextButton;
    public GameObject jumpToBonus;

    //HS TABLES
    public List<Highscore> highscores = new List<Highscore>(5);
    public List<ScoreTable> scoreTables = new List<ScoreTable>(5);

    //~~~~~ Sound init ~~~~~
    public AudioSource aud;
    public AudioClip mainMenuMusic;
    public AudioClip[] levelMusic;
    public AudioClip menuSelect;
    public AudioClip menuNext;
    public AudioClip transitionSFX;

    //CUSTOM SHADER COLORS
    public bool randomMenuColors;

    public GameObject settings;

    //Open and close next settings' tab button
    public GameObject settingsNext;
    public GameObject settingsPrev;

    //~~~~~ SOUND MENU ~~~~~
    public GameObject soundMenu;


    //~~~~~ COLOR MENU ~~~~~
    public GameObject colorMenu;

    //Parent to be toggled open. Contains all sound menu objects
    public GameObject optionsMenu;

    //Boolean toggle to check if settings menu is active
    public bool settingsOpen;

    //Current tab
    public int curTab;

    //Cursor to match with wanted color
    public Transform tabCursor;

    //~~~ COLOR MENU ~~~
    public Transform[] colorTabs;

    //Final string names for text
    public TextMeshProUGUI curSetting;

    //Image holding color being shown
    public Image picker;
    //Script to replace colors using slider and img value.
    public CUIColorPicker pickerScript;

    //Detail being adjusted. 0 = Detail1, 1 = Detail2
    int curDetail;

    public AudioClip sliderTick;
    public AudioClip detailTab;

    //SFX slider with mixer parameters.
    public Slider sfxSlider;
    public float sfxVolume;
    float prevSFX;

    //BGM slider with mixer parameters
    public Slider bgmSlider;
    public float bgmVolume;
    public float prevBGM;

    //Post processing toggle
    public SleekRender.SleekRenderPostProcess postScript;
    public Toggle postToggle;

    bool colorChange;
    float changeBuffer;

    [HideInInspector]
    public bool tileGrabbed;

    //Highscore Display Stuff----------
    public GameObject highscore;
    //Logic and file saving manager script
    public saveManager saveScript;
    //Boolean to check if the game needs save loads
    public bool saveGame;
    public int totalUnlocked;
    public tutorial tutorialScript;
    public screenShake shakeScript;
    /// <summary>
    /// One flag per sub-level, set once that sub-level is finished with a score of at least 100.
    /// </summary>
    public bool[] saveGames = new bool[15];
    //Current tab of highscore menu
    public int curHSTab;
    //Buttons to move through highscores.
    public GameObject HSNext;
    public GameObject HSPrev;
    //Tab Icons.
    public GameObject[] tabIcons = new GameObject[5];

    void Start()
    {
        // Turns off all Unity log output for the session.
        Debug.unityLogger.logEnabled = false;
        SetCountIcons();

        aud.volume = bgmVolume;
        // Forces random menu colors on launch, whatever randomMenuColors says.
        SetMenuColors(true);
        Shader.SetGlobalFloat("Bright ", 0);
        Shader.SetGlobalFloat("Crack", 0);
        Application.targetFrameRate = 60;
    }

    public void PlaySFX(AudioClip _clip)
    {
        // Each call spawns a new sfxObj instance at this object's position and sets its volume and
        // clip, so sounds are not played through the shared music source.
        AudioSource _source = Instantiate(sfxObj, transform.position, Quaternion.identity).GetComponent<AudioSource>();
        _source.volume = sfxVolume;
        _source.clip = _clip;
    }

    public void MenuSFX()
    {
        PlaySFX(menuSelect);
    }

    /// <summary>
    /// Levels listed in _ignore stay clickable. Every other level is clickable only when its
    /// saveGames flag is set, and each completion backer shows that flag in either case.
    /// </summary>
    public void UpdateSaves(List<int> _ignore)
    {
        for(int i=0; i<levels.Count; i++)
        {
            if (!_ignore.Contains(i))
                levels[i].level.interactable = saveGames[i];
            else
                levels[i].level.interactable = true;
            levels[i].completionBacker.SetActive(saveGames[i]);
        }
    }
    
    void Update()
    {
        // Drag state clears on the frame the left mouse button is released.
        if (tileGrabbed)
            if (Input.GetMouseButtonUp(0))
                tileGrabbed = false;

        //Change colors
        if (levelSelect.activeSelf || (colorChange && !mainMenu.activeSelf))
        {
            // Lerp by 3×deltaTime eases the color about 5% toward the target each frame at 60 fps,
            // so it settles smoothly over time.
            Shader.SetGlobalColor("Detail1", Color.Lerp(Shader.GetGlobalColor("Detail1"), bgColors[curLevel].detail1, 3 * Time.deltaTime));
            Shader.SetGlobalColor("Detail2", Color.Lerp(Shader.GetGlobalColor("Detail2"), bgColors[curLevel].detail2, 3 * Time.deltaTime));
            levelText.text = (curLevel+1).ToString();
        }
        if (highscore.activeSelf)
        {
            // On the highscore screen the tint follows the tab being viewed, not the current
            // level.
            Shader.SetGlobalColor("Detail1", Color.Lerp(Shader.GetGlobalColor("Detail1"), bgColors[curHSTab].detail1, 3*Time.deltaTime));
            Shader.SetGlobalColor("Detail2", Color.Lerp(Shader.GetGlobalColor("Detail2"), bgColors[curHSTab].detail2, 3*Time.deltaTime));
            levelText.text = (curLevel+1).ToString();
        }
        if (colorChange)
        {
            if (mainMenu.activeSelf || settings.activeSelf)
            {
                // Menu colors are skipped while gameplay or the score screen is visible, so the
                // level tint is kept.
                if (!scoreDisplay.activeSelf && !gameUI.activeSelf)
                {
                    Shader.SetGlobalColor("Detail1", Color.Lerp(Shader.GetGlobalColor("Detail1"), menuColors[0], 3 * Time.deltaTime));
                    Shader.SetGlobalColor("Detail2", Color.Lerp(Shader.GetGlobalColor("Detail2"), menuColors[1], 3 * Time.deltaTime));
                }
            }
        }

        //Enable post processing
        if (settings.activeSelf)
        {
            if (postToggle.isOn)
                postScript.enabled = true;
            else
                postScript.enabled = false;
        }

        //While switching colors, if the menu decides to load the level gradient.
        //This countering method quickly switches it back to what it should have been.
        if (colorChange)
        {
            // At 0.1 per second, colorChange lasts about 10 s after the last AdjustColors or
            // MainMenu call.
            changeBuffer += Time.deltaTime * 0.1f;
            if (changeBuffer > 1)
            {
                colorChange = false;
                changeBuffer = 0;
            }
        }

        if (settings.activeSelf)
        {
            SetMenuColors();

            //Seperated into tabs: Sound and Colors
            if (curTab == 0)
            {
                // Tab 0 is reset every frame; the Color tab's setup happens once, in ChangeTab.
                curSetting.text = "Options";

                soundMenu.SetActive(true);
                colorMenu.SetActive(false);

                //The left arrow to return to previous tab is hidden.
                settingsPrev.SetActive(false);

                //The right arrow to go to the next tab is shown.
                settingsNext.SetActive(true);
            }
            if(curTab == 1)
            {
                //Visual movement for selecting a color
                if (tabCursor.position.x != colorTabs[curDetail].position.x)
                    tabCursor.position = Vector3.Lerp(tabCursor.position, new Vector3(colorTabs[curDetail].position.x, tabCursor.position.y, tabCursor.position.z), 3200 * Time.deltaTime / Vector3.Distance(new Vector3(colorTabs[curDetail].position.x, tabCursor.position.y, tabCursor.position.z), tabCursor.position));

                //Adjust colors using color picker
                AdjustColors();
            }
        }

        //Autosave
        if (prevBGM != bgmVolume || prevSFX != sfxVolume)
        {
            saveGame = true;
            prevBGM = bgmVolume;
            prevSFX = sfxVolume;
        }

        if (gameUI.activeSelf)
        {
            //Visual score and background color
            float _percentage = (float)score / levels[curSubLevel].progressAmount;
            curBackground.color = new Color(1, 1, 1, Mathf.Clamp(_percentage * 0.2f, 0f, 0.75f));
            scoreText.text = score.ToString();

            //Raise difficulty over time
            difficulty += Time.deltaTime * 0.001f;

            //Set position of progress meter bar
            float _progressSet = Mathf.Lerp(50f, 570f, score / 100f);
            if(_progressSet > 570f)
            {
                _progressSet = 570f;
            }
            progressMeter.anchoredPosition = new Vector2(_progressSet, progressMeter.anchoredPosition.y);

            //Speed meter gets visually faster the more the difficulty rises. Can get ridiculous
            speedMeter.localScale = new Vector3(Mathf.Clamp(((difficulty + wheelScript.speedBoost) * 12 + 1f) * 0.05f * (difficulty + wheelScript.speedBoost) * _percentage, 1.25f, 20f), 1f, 1f);
            // Movement scales with deltaTime squared, difficulty squared and speedBoost, so the
            // bar stays still when speedBoost is 0.
            speedMeter.anchoredPosition += new Vector2(Time.deltaTime * difficulty, 0f) * Time.deltaTime * difficulty * 3500 * wheelScript.speedBoost;


            //If bar leaves progress bar limit, return to start at 0
            if (speedMeter.anchoredPosition.x >= progressMeter.anchoredPosition.x - (speedMeter.localScale.x * 5))
            {
                speedMeter.anchoredPosition = new Vector2(50f, 0f);
            }

            // The clock pauses during the tutorial and transitions. At 0.025 per second, a run
            // lasts about 40 s of unpaused play.
            if (!tutorialScript.tutorialRoot.activeSelf && !transition.activeSelf)
                timeBuffer += Time.deltaTime * 0.025f;

            timeBar.localScale = new Vector3(1 - timeBuffer, timeBar.localScale.y, 1f);
            // Checking scoreDisplay keeps GameOver from running again while the score screen is
            // up.
            if(timeBuffer >= 1f && gameUI.activeSelf && !scoreDisplay.activeSelf)
            {
                timeBuffer = 0;
                GameOver();
            }
        }

        if(curLevel == 4)
        {
            nextButton.SetActive(false);
        }

        // The previous arrow is hidden only on the first level.
        if(curLevel == 0)
        {
            prevButton.SetActive(false);
        }
        else
        {
            prevButton.SetActive(true);
        }
    }

    void SetLevelHeaders()
    {
        for(int i=0; i< levelHeaders.Length; i++)
        {
            // Shown as level-sub, so curLevel 1 with curSubLevel 4 reads "2-5".
            levelHeaders[i].text = (curLevel+1).ToString() + "-" + (curSubLevel+1).ToString();
        }
    }

    /// <summary>
    /// Clears the run state and reloads the wheel; GameOver and any UI hook call it.
    /// </summary>
    public void Reset()
    {
        //Reset conditions
        score = 0;
        difficulty = 1f;
        timeBuffer = 0;
        wheelScript.setTiles = 0;
        curBackground.color = new Color(1, 1, 1, 0);

        wheelScript.Load();
    }

    public void GameOver()
    {
        //Save game before anything else.
        saveScript.Save();

        //Show score then close UI shortly after
        transition.SetActive(true);
        // Both are delayed so the panels swap while the transition covers the screen.
        Invoke("ShowScore", 0.25f);
        Invoke("CloseGame", 0.25f);
        Invoke("CloseTransition", 1.5f);

        //Display score
        gameOverScore.text = score.ToString();
        Shader.SetGlobalFloat("Crack", 0f);

        //Checks if player has completed all levels (Bonus 1 not included) to offer them to play the bonus level quickly
        jumpToBonus.SetActive(false);
        // The bonus shortcut appears only after sub-level 11 is cleared with at least 100 and all
        // of saveGames 0 to 10 are set.
        if (curSubLevel == 11 && score >= 100)
        {
            int totalSaves = 0;
            for(int i =0; i< 11; i++)
            {
                if (saveGames[i])
                    totalSaves += 1;
            }
            if (totalSaves == 11)
            {
                jumpToBonus.SetActive(true);
            }
        }

        //Update highscores
        UpdateScore();
        //Save game for new highscore
        saveGame = true;
        //Reset
        Reset();
    }

    public void SetColumn(int _id)
    {
        curColumn = _id;
    }

    /// <summary>
    /// Keeps the best score for this level, this sub-level's row and the chosen column. For
    /// example, curLevel 2, row 3 and curColumn 1 compare against highscores[2].scores[3].y.
    /// </summary>
    public void UpdateScore()
    {
        if (curColumn == 0)
        {
            if (score > highscores[curLevel].scores[levels[curSubLevel].row].x)
            {
                highscores[curLevel].scores[levels[curSubLevel].row].x = score;
            }
        }

        if (curColumn == 1)
        {
            if (score > highscores[curLevel].scores[levels[curSubLevel].row].y)
            {
                highscores[curLevel].scores[levels[curSubLevel].row].y = score;
            }
        }

        if (curColumn == 2)
        {
            if (score > highscores[curLevel].scores[levels[curSubLevel].row].z)
            {
                highscores[curLevel].scores[levels[curSubLevel].row].z = score;
            }
        }
    }

    //Change to main menu
    public void MainMenu()
    {
        // Ignores clicks while a transition is running, so the Invoke chains can't overlap; the
        // other menu methods follow the same rule.
        if (transition.activeSelf)
            return;

        PlaySFX(transitionSFX);
        PlaySFX(menuSelect);

        // Music restarts only if the menu track isn't already loaded.
        if (aud.clip != mainMenuMusic)
        {
            aud.clip = mainMenuMusic;
            aud.Play();
        }

        // Lets Update ease the shader colors back to the menu colors.
        colorChange = true;
        transition.SetActive(true);
        Invoke("OpenMain", 0.25f);
        Invoke("CloseLevelSelect", 0.25f);
        Invoke("CloseTransition", 1.3f);
    }

    public void OpenMain()
    {
        mainMenu.SetActive(true);
        scoreDisplay.SetActive(false);
        continueMenu.SetActive(false);
        retryMenu.SetActive(false);
        settings.SetActive(false);
        highscore.SetActive(false);
        SetMenuColors();
    }

    public void CloseMain()
    {
        mainMenu.SetActive(false);
    }

    public void CloseTransition()
    {
        transition.SetActive(false);
    }

    public void ShowScore()
    {
        scoreDisplay.SetActive(true);
        // A score of 100 or more clears the sub-level: its flag is saved and Continue is offered;
        // otherwise Retry is shown.
        if(int.Parse(gameOverScore.text) >= 100)
        {
            saveGames[curSubLevel] = true;
            saveGame = true;
            saveScript.Save();
            continueMenu.SetActive(true);
        }
        else
        {
            retryMenu.SetActive(true);
        }
    }

    public void CloseGame()
    {
        gameUI.SetActive(false);
    }

    public void OpenLevelSelect()
    {
        // The argument selects which tutorial page is checked; OpenLevel passes 1.
        tutorialScript.CheckPage(0);
        levelSelect.SetActive(true);
    }

    public void CloseLevelSelect()
    {
        levelSelect.SetActive(false);
    }

    public void LevelMenu()
    {
        if (transition.activeSelf)
            return;

        PlaySFX(transitionSFX);
        PlaySFX(menuSelect);

        //Start level music
        aud.clip = levelMusic[curLevel];
        aud.Play();
        Invoke("OpenLevelSelect", 0.25f);
        Invoke("CloseMain", 0.25f);
        Invoke("CloseTransition", 1.5f);
        transition.SetActive(true);
    }

    //Increment level
    public void NextLevel()
    {
        // No upper bound is applied here; Update hides nextButton at level 4.
        curLevel += 1;
        SetCountIcons();

        PlaySFX(menuNext);

        //Start level music
        aud.clip = levelMusic[curLevel];
        aud.Play();

        // Reloads unlock state for the newly shown level.
        saveScript.LoadLevelSaves();
        curBackground.sprite = backgrounds[curLevel];
    }

    //Continue to next level
    public void Continue()
    {
        // Sub-levels 0 to 10 and 12 to 13 advance by one. Sub-level 11 and 14 or above go to
        // sub-level 0 of the next level, so sub-level 11 on level 2 continues to level 3,
        // sub-level 0.
        if (curSubLevel < 11 || (curSubLevel > 11 && curSubLevel < 14))
        {
            SelectLevel(curSubLevel + 1);
        }
        else
        {
            curSubLevel = 0;
            // Levels run 0 to 4; after the last one play wraps to level 0.
            if(curLevel < 4)
            {
                curLevel += 1;
            }
            else
            {
                curLevel = 0;
            }
            SelectLevel(curSubLevel);
            // Keeps colorChange on so the new level's tint is eased in.
            AdjustColors();
        }
    }

    //Decrement level
    public void PreviousLevel()
    {
        // Stops at 0, though the sound, music and saves still reload.
        if(curLevel > 0)
        {
            curLevel -= 1;
        }
        SetCountIcons();

        PlaySFX(menuNext);

        //Start level music
        aud.clip = levelMusic[curLevel];
        aud.Play();

        saveScript.LoadLevelSaves();
        curBackground.sprite = backgrounds[curLevel];
    }

    public void SetCountIcons()
    {
        //Set icon showing what multiplier stage you're on.
        for (int i = 0; i < slotCountIcons.Count; i++)
        {
            if (i == curLevel)
                slotCountIcons[i].SetActive(true);
            else
                slotCountIcons[i].SetActive(false);
        }
    }

    public void Reload()
    {
        // The current wheel is hidden before SelectLevel sets it up again after the transition.
        wheelScript.currentWheel.gameObject.SetActive(false);
        SetLevelHeaders();
        SelectLevel(curSubLevel);
    }

    //Select level number
    public void SelectLevel(int _id)
    {
        if (transition.activeSelf)
            return;

        // Forces a garbage collection during the transition, before the level loads.
        GC.Collect();

        PlaySFX(transitionSFX);
        Invoke("OpenLevel", 0.25f);
        Invoke("CloseLevelSelect", 0.25f);
        Invoke("CloseTransition", 1.5f);
        transition.SetActive(true);
        curSubLevel = _id;
        saveScript.LoadLevelSaves();
        PlaySFX(menuSelect);

        //Start level music
        AudioClip _storeClip = aud.clip;
        aud.clip = levelMusic[curLevel];
        if (aud.clip != _storeClip)
            aud.Play();
    }

    public void OpenLevel()
    {
        SetLevelHeaders();
        
        tutorialScript.CheckPage(1);
        // The tile count grows with the row: row 0 gives 2 tiles and row 3 gives 5.
        wheelScript.allowedTiles = 2 + levels[curSubLevel].row;
        wheelScript.speedBoost = levels[curSubLevel].speedMult;

        //Flip if bonus stage
        if (levels[curSubLevel].bonusStage)
        {
            // Bonus stages spin the wheel the opposite way.
            wheelScript.rotDir = -1;
        }
        else
        {
            wheelScript.rotDir = 1;
        }

        gameUI.SetActive(true);
        retryMenu.SetActive(false);
        continueMenu.SetActive(false);
        wheelScript.ringLevel = curLevel;
        scoreDisplay.SetActive(false);
        wheelScript.bonusEnd = true;
        wheelScript.Load();
    }
    
    public void SettingsMenu()
    {
        if (transition.activeSelf)
            return;

        PlaySFX(transitionSFX);
        PlaySFX(menuSelect);
        Invoke("OpenSettings", 0.25f);
        Invoke("CloseMain", 0.25f);
        Invoke("CloseTransition", 1.5f);
        transition.SetActive(true);
    }
    //Open the settings menu.
    public void OpenSettings()
    {
        settings.SetActive(true);
        settingsOpen = true;
    }

    //Changes the tabs (settings, colors)
    public void ChangeTab(int _id)
    {
        // Only the Color tab needs setup here; Update refreshes tab 0 every frame.
        if(_id == 1)
        {
            curSetting.text = "Color";

            soundMenu.SetActive(false);
            colorMenu.SetActive(true);
            
            settingsPrev.SetActive(true);
            settingsNext.SetActive(false);

            //Make sure the color we're going to edit is the first detail
            pickerScript.ApplyColor(menuColors[0]);

            AdjustColors();
            SetMenuColors();
        }
        // Every tab switch goes back to editing detail 1.
        curDetail = 0;
        curTab = _id;
        PlaySFX(menuNext);
    }

    //Set detail to be edited. Plays a sound too
    public void SetDetail(int _id)
    {
        curDetail = _id;
        // Loads that detail's stored color into the picker, so AdjustColors doesn't overwrite it
        // with the other detail's color.
        pickerScript.ApplyColor(menuColors[_id]);
        PlaySFX(detailTab);
    }

    public void AdjustColors()
    {
        // Copies the picker color into the detail being edited, which Update does every frame on
        // the Color tab. A save is requested only when the color actually changes.
        Color _prevMenuColor = menuColors[curDetail];
        menuColors[curDetail] = picker.color;
        if (_prevMenuColor != picker.color)
        {
            saveGame = true;
        }
        colorChange = true;
    }

    //Changes tabs
    public void ChangeTabs(int _id)
    {
        curTab = _id;
        PlaySFX(menuNext);
    }

    //Returns to selected colors, used in main menu
    public void SetMenuColors(bool _forceRandom = false)
    {
        //Make sure this doens't override the pre-level colors
        if (scoreDisplay.activeSelf || gameUI.activeSelf)
            return;

        if (randomMenuColors || _forceRandom)
        {
            Shader.SetGlobalColor("Detail1", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1));
            Shader.SetGlobalColor("Detail2", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1));

            // Reads the random colors back into menuColors, so the picker and saves start from
            // what is shown.
            menuColors[0] = Shader.GetGlobalColor("Detail1");
            menuColors[1] = Shader.GetGlobalColor("Detail2");
        }
        else
        {
            Shader.SetGlobalColor("Detail1", menuColors[0]);
            Shader.SetGlobalColor("Detail2", menuColors[1]);
        }

    }

    public void SfxVolume(Slider _slider)
    {
        //Don't resave because we're calling this on launch
        if (saveScript.initialize)
            return;

        sfxVolume = _slider.value;
        PlaySFX(sliderTick);
    }

    public void BGMVolume(Slider _slider)
    {
        //Don't resave because we're calling this on launch
        if (saveScript.initialize)
            return;

        bgmVolume = _slider.value;
        // Applied at once to the music source; sfxVolume only affects sounds spawned later.
        aud.volume = bgmVolume;
    }

    #region HighscoreMenu
    public void HighscoreMenu()
    {
        if (transition.activeSelf)
            return;

        PlaySFX(transitionSFX);
        PlaySFX(menuSelect);
        Invoke("OpenHighscore", 0.25f);
        Invoke("CloseMain", 0.25f);
        Invoke("CloseTransition", 1.5f);
        transition.SetActive(true);
    }

    public void OpenHighscore()
    {
        highscore.SetActive(true);
    }

    public void NextHS()
    {
        // Tabs run from 0 to 4; the arrow buttons are shown or hidden to match each end.
        if (curHSTab < 4)
            curHSTab += 1;

        if (curHSTab == 4)
        {
            HSNext.SetActive(false);
        }
        else
        {
            HSNext.SetActive(true);
        }
        HSPrev.SetActive(true);

        UpdateHSIcons();
        PlaySFX(menuNext);
    }

    public void PrevHS()
    {
        if (curHSTab > 0)
            curHSTab -= 1;

        if (curHSTab == 0)
        {
            HSPrev.SetActive(false);
        }
        else
        {
            HSPrev.SetActive(true);
        }
        HSNext.SetActive(true);

        UpdateHSIcons();
        PlaySFX(menuNext);
    }

    public void FillScores()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each of the five rows shows its x, y and z columns in three tinted colors, for the
            // tab being viewed.
            scoreTables[i].scoreText.text = ("<color=#ffffff>" + highscores[curHSTab].scores[i].x + "<color=#ffffff> / " + "<color=#ffdb00>" + highscores[curHSTab].scores[i].y + "<color=#ffffff> / " + "<color=#ff4000>" + highscores[curHSTab].scores[i].z);
        }
    }

    public void UpdateHSIcons()
    {
        //Set icon showing what tab you're on.
        for(int i =0; i< 5; i++)
        {
            if (i == curHSTab)
                tabIcons[i].SetActive(true);
            else
                tabIcons[i].SetActive(false);
        }
        // Refreshes the table every time the tab icon changes.
        FillScores();
    }
    #endregion

    #region OBJECTS
    [Serializable]
    public class Level
    {
        public Button level;
        public int progressAmount;
        public float speedMult;
        public int row;
        public bool bonusStage;
        public GameObject completionBacker;
    }

    [Serializable]
    public class BackgroundColor
    {
        public Color detail1;
        public Color detail2;
    }

    [Serializable]
    public class ScoreTable
    {
        public TextMeshProUGUI scoreText;
    }

    [Serializable]
    public class Highscore
    {
        /// <summary>
        /// One entry per row; x, y and z hold the best score for columns 0, 1 and 2.
        /// </summary>
        public Vector3[] scores = new Vector3[5];
    }
    #endregion
}
