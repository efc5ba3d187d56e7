/*
 * Keeps player progress and settings in the ES3 file "profile.es3" and copies them into
 * gameManager. Start writes default keys when the file is missing, then Load fills main with
 * highscores, volumes, bloom, menu colours and the current level's unlock flags. Save only shows
 * saveUI. The actual write happens in FixedUpdate once main.saveGame is set and saveUI is visible,
 * and then Load reads the file back. LoadLevelSaves turns the current level's unlock flags into
 * the list of sub-level numbers handed to main.UpdateSaves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class saveManager : MonoBehaviour {
    /// <summary>
    /// Every value read or written here lives on this gameManager.
    /// </summary>
    public gameManager main;
    public string profileName;

    /// <summary>
    /// Save shows this banner. FixedUpdate writes while it is visible and hides it when its
    /// animation ends.
    /// </summary>
    public GameObject saveUI;
    public Animator saveAnim;
    /// <summary>
    /// True from Start until the first LateUpdate, so it is set only during the first frame.
    /// Nothing in this class reads it.
    /// </summary>
    public bool initialize;

    public GameObject unlockMenu;
    /// <summary>
    /// Hidden whenever the "allUnlocked" key exists in the file.
    /// </summary>
    public GameObject unlockButton;

    public GameObject newGame;

    public GameObject postPrompt;

    // Start is called before the first frame update
    void Start() {
        initialize = true;
        // Initialize has to run before Load on a fresh install, because Load reads keys that only
        // Initialize creates.
        if(!ES3.FileExists("profile.es3")) {
            Initialize();
        }
        Load();
    }

    /// <summary>
    /// Writes a default for each key Load reads: unlock flags false, highscores zero, random menu
    /// colours, both volumes 0.5 and bloom on. It then opens the bloom prompt.
    /// </summary>
    public void Initialize() {
        Debug.Log("Initialized");
        // l is the level 0..4. Keys are built as "unlockedSub{l}-{i}" and "highscore{l}-{i}", so
        // level 2 slot 7 is "unlockedSub2-7".
        for(int l = 0; l < 5; l++) {
            for(int i = 0; i < main.saveGames.Length; i++) {
                ES3.Save<bool>("unlockedSub" + l + "-" + i, false, "profile.es3");
            }
              
            for(int i = 0; i < 5; i++) {
                ES3.Save<int>("completed" + i , 0, "profile.es3");
                for(int j = 0; j < 3; j++) {
                    ES3.Save<Vector3>("highscore" + l + "-" + i, Vector3.zero, "profile.es3");            
                }
            }
        }
        // Each menu colour is stored as a Vector3 of RGB, with every channel random in 0..1.
        ES3.Save<Vector3>("detail1", new Vector3(Random.Range(0, 1.0f), Random.Range(0, 1.0f), Random.Range(0, 1.0f)), "profile.es3");
        ES3.Save<Vector3>("detail2", new Vector3(Random.Range(0, 1.0f), Random.Range(0, 1.0f), Random.Range(0, 1.0f)), "profile.es3");
        ES3.Save<float>("BGMVolume", 0.5f, "profile.es3");
        ES3.Save<float>("SFXVolume", 0.5f, "profile.es3");
        ES3.Save<bool>("Bloom", true, "profile.es3");
        PostPromptMenu();
    }

    public void FixedUpdate() {
        // main.saveGame is cleared below, so each save request writes the file once.
        if(main.saveGame && saveUI.activeSelf) {
            for(int l = 0; l < 5; l++) {   
                for(int i = 0; i < 5; i++) {
                    ES3.Save<int>("completed" + i, 0, "profile.es3");
                    ES3.Save<Vector3>("highscore" + l + "-" + i, main.highscores[l].scores[i], "profile.es3");    
                }
            }
            for(int i = 0; i < main.saveGames.Length; i++) {
                // Only the current level's unlock flags are written, under main.curLevel. Other
                // levels' keys are left as they were.
                ES3.Save<bool>("unlockedSub" + main.curLevel + "-" + i, main.saveGames[i], "profile.es3");
            }
            
            // Alpha is not stored. Load rebuilds the colour with alpha 1.
            ES3.Save<Vector3>("detail1", new Vector3(main.menuColors[0].r, main.menuColors[0].g, main.menuColors[0].b), "profile.es3");
            ES3.Save<Vector3>("detail2", new Vector3(main.menuColors[1].r, main.menuColors[1].g, main.menuColors[1].b), "profile.es3");
            ES3.Save<float>("BGMVolume", main.bgmVolume, "profile.es3");
            ES3.Save<float>("SFXVolume", main.sfxVolume, "profile.es3");
            ES3.Save<bool>("Bloom", main.postToggle.isOn, "profile.es3");
            main.saveGame = false;
            // Reading back refreshes the sliders, scores and unlock list from what was just
            // written.
            Load();
        }

        if(saveAnim.gameObject.activeSelf) {
            // The banner is hidden once the base-layer state "saveUI" has played past its end
            // (normalizedTime above 1) with no transition running.
            if(saveAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !saveAnim.IsInTransition(0)) {
                if(saveAnim.GetCurrentAnimatorStateInfo(0).IsName("Base.saveUI")) {
                    saveUI.SetActive(false);    
                }
            }
        }
    }

    private void LateUpdate() {
        initialize = false;
    
        // Holding S and D together unlocks every level. It runs on each frame the keys are held.
        if(Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            UnlockAllLevels();
        }
    }

    private void Load() {
        for(int l = 0; l < 5; l++){
            for(int i = 0; i < 5; i++) {               
                for(int j = 0; j < 3; j++) {
                    // Level l, entry i reads the key written by FixedUpdate or Initialize.
                    main.highscores[l].scores[i] = ES3.Load<Vector3>("highscore" + l + "-" + i, "profile.es3");
                }
            }         
        }
        // The sliders are set first. Audio and main's volume fields are then copied from the
        // sliders.
        main.bgmSlider.value = ES3.Load<float>("BGMVolume", "profile.es3");
        main.sfxSlider.value = ES3.Load<float>("SFXVolume", "profile.es3");
        // Both volumes are kept on gameManager, which saves them; the music source plays at the
        // loaded volume.
        main.aud.volume = main.bgmSlider.value;
        main.bgmVolume = main.bgmSlider.value;
        main.sfxVolume = main.sfxSlider.value;
        main.postToggle.isOn = ES3.Load<bool>("Bloom", "profile.es3");

        // Only the key's presence counts, not its stored value.
        if(ES3.KeyExists("allUnlocked", "profile.es3")) {
            unlockButton.SetActive(false);
        }

        Vector3 det1 = ES3.Load<Vector3>("detail1", "profile.es3");
        Vector3 det2 = ES3.Load<Vector3>("detail2", "profile.es3");
        main.menuColors[0] = new Color(det1.x, det1.y, det1.z, 1.0f);
        main.menuColors[1] = new Color(det2.x, det2.y, det2.z, 1.0f);
        main.SetMenuColors(false);
        // Unlocks are loaded before FillScores runs.
        LoadLevelSaves();
        main.FillScores();
    }
    /// <summary>
    /// Reads the current level's flags into main.saveGames, then builds openSubLevels. slotInGroup
    /// cycles 1,2,3 across the 15 slots, so a set flag in the first or second slot of each group of
    /// three adds i+1. Unlock counts add more: 2 adds 3, 4 adds 6, 6 adds 9, 12 adds 12, and zero
    /// adds 0. For example, flags at i=0 and i=1 give [1, 2, 3].
    /// </summary>
    public void LoadLevelSaves() {
        for(int i = 0; i < main.saveGames.Length; i++) {
            main.saveGames[i] = ES3.Load<bool>("unlockedSub" + main.curLevel + "-" + i, "profile.es3");
        }
        int slotInGroup = 1;
        int count = 0;
        List<int> openSubLevels = new List<int>();
        // Reads indices 0..14, so saveGames needs at least 15 entries.
        for(int i = 0; i < 15; i++) {
            if(main.saveGames[i])
                count++;
            if(slotInGroup < 3 && main.saveGames[i])
                openSubLevels.Add(i + 1);
            slotInGroup++;
            if(slotInGroup > 3)
                slotInGroup = 1;
        }
        if(count >= 2)
            openSubLevels.Add(3);
        if(count >= 4)
            openSubLevels.Add(6);
        if(count >= 6)
            openSubLevels.Add(9);
        if(count >= 12)
            openSubLevels.Add(12);
        if(count == 0)
            openSubLevels.Add(0);

        // Ten or more unlocked slots on this level show the next-level button.
        if(count >= 10) {
            main.nextButton.SetActive(true);
        }
        else {
            main.nextButton.SetActive(false);
        }
        
        main.totalUnlocked = count;
        main.UpdateSaves(openSubLevels);
    }
    /// <summary>
    /// Writes true for 15 slots on each of five levels and stores the "allUnlocked" marker. The
    /// menu closes with false so only the menuSelect sound plays, then the current level's flags
    /// are reloaded.
    /// </summary>
    public void UnlockAllLevels() {
        for(int l = 0; l < 5; l++) {
            for(int i = 0; i < 15; i++) {
                ES3.Save<bool>("unlockedSub" + l + "-" + i, true, "profile.es3");
            }
        }

        ES3.Save<bool>("allUnlocked", true, "profile.es3");
        unlockButton.SetActive(false);
        main.PlaySFX(main.menuSelect);
        CloseUnlockMenu(false);
        LoadLevelSaves();
    }

    /// <summary>
    /// Does not write anything. The write happens in FixedUpdate while saveUI is active.
    /// </summary>
    public void Save() {
        if(main.saveGame) {
            Debug.Log("Save");
            saveUI.SetActive(true);
            saveAnim.Play("saveUI");
        }
    }

    public void UnlockMenu() {
        unlockMenu.SetActive(true);
        main.PlaySFX(main.menuNext);
    }

    /// <summary>
    /// Passing false closes the menu without a sound.
    /// </summary>
    public void CloseUnlockMenu(bool _play = true) {
        unlockMenu.SetActive(false);
        if(_play)
            main.PlaySFX(main.menuNext);
    }

    public void NewGameMenu() {
        newGame.SetActive(true);
        main.PlaySFX(main.menuNext);
    }

    public void NewGameClose() {
        newGame.SetActive(false);
        main.PlaySFX(main.menuNext);
    }

    /// <summary>
    /// With the file gone, the next Start of this component finds no profile and writes defaults.
    /// </summary>
    public void NewGame() {
        main.PlaySFX(main.menuNext);
        ES3.DeleteFile("profile.es3");
        SceneManager.LoadScene("main");
    }

    public void PostPromptMenu() {
        main.PlaySFX(main.menuNext);
        postPrompt.SetActive(true);
    }

    public void ClosePostPrompt() {
        main.PlaySFX(main.menuNext);
        postPrompt.SetActive(false);
    }

    /// <summary>
    /// Turns bloom off on both the toggle and postScript and stores false at once, without waiting
    /// for a save request.
    /// </summary>
    public void DisableBloom() {
        main.PlaySFX(main.menuNext);
        main.postToggle.isOn = false;
        main.postScript.enabled = false;
        ES3.Save<bool>("Bloom", false, "profile.es3");
        ClosePostPrompt();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
