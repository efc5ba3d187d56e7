/*
 * Drives the main menus through clicks, keys, sliders and waits, and checks what each shows, plays
 * and saves: menu changes behind the transition, level paging, unlocked sub-level buttons,
 * highscore tabs, settings and saving, the S and D unlock, a new game and the one-time tutorials.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenusOpenBehindTheTransitionAndASecondClickIsIgnored()
    {
        Launch();
        // The highscore click lands while the transition to settings runs and is dropped; by 0.3 s
        // settings already replaces the main menu beneath the transition.
        Run("click ClosePostPrompt", "click SettingsMenu", "click HighscoreMenu", "wait 0.3");
        Assert.True(game.main.settings.activeSelf);
        Assert.False(game.main.mainMenu.activeSelf);
        Assert.True(game.main.transition.activeSelf);
        Run("wait 1.3");
        Assert.False(game.main.transition.activeSelf);
        Assert.False(game.main.highscore.activeSelf);

        Run("click MainMenu", "wait 1.5");
        Assert.True(game.main.mainMenu.activeSelf);
        Assert.False(game.main.settings.activeSelf);
        // The level music starts only once the level menu opens, not on returning to the main
        // menu.
        Assert.DoesNotContain("levelMusic1", AudioSource.played);
        Run("click LevelMenu", "wait 0.3");
        Assert.True(game.main.levelSelect.activeSelf);
        Assert.Equal("levelMusic1", game.main.aud.clip.name);
        Assert.Contains("levelMusic1", AudioSource.played);
    }

    [Fact]
    public void NextAndPreviousLevelBringThatLevelsMusicBackgroundAndSaves()
    {
        Launch();
        // Holding S and D first unlocks every sub-level, so level 0 counts all 15; relocking one
        // sub-level of level 1 below makes that level count 14.
        Run("click ClosePostPrompt", "keys S D", "click LevelMenu", "wait 0.3");
        CloseTutorial();
        ES3.Save("unlockedSub1-5", false, "profile.es3");
        Run("click NextLevel");
        Assert.Equal(1, game.main.curLevel);
        Assert.Equal(14, game.main.totalUnlocked);
        Assert.Equal("background2", game.main.curBackground.sprite.name);
        Assert.Equal("levelMusic2", game.main.aud.clip.name);
        Assert.Equal(new[] { false, true, false, false, false }, game.main.slotCountIcons.Select(i => i.activeSelf));
        Run("click PreviousLevel");
        Assert.Equal(15, game.main.totalUnlocked);
        Assert.False(game.main.prevButton.activeSelf);

        Run("click NextLevel", "click NextLevel", "click NextLevel", "click NextLevel");
        Assert.Equal(4, game.main.curLevel);
        // Level 4 is the last, so one more next click gives a non-empty result from game.Run
        // instead of an empty one.
        Assert.NotEqual("", game.Run("click NextLevel"));
    }

    /// <summary>
    /// Each row saves the listed sub-levels of level 0 as completed and expects exactly the listed
    /// buttons clickable, for example 0 1 3 4 done opening 0 to 6; only the last two rows show the
    /// next-level button.
    /// </summary>
    [Theory]
    [InlineData("", "0", false)]
    [InlineData("0 1", "0 1 2 3", false)]
    [InlineData("0 1 3 4", "0 1 2 3 4 5 6", false)]
    [InlineData("0 1 3 4 6 7", "0 1 2 3 4 5 6 7 8 9", false)]
    [InlineData("0 1 2 3 4 5 6 7 8 9", "0 1 2 3 4 5 6 7 8 9 10", true)]
    [InlineData("0 1 2 3 4 5 6 7 8 9 10 11", "0 1 2 3 4 5 6 7 8 9 10 11 12", true)]
    public void UnlockedSubLevelsOpenTheirButtons(string completed, string clickable, bool next)
    {
        Launch();
        foreach (string i in completed.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            ES3.Save("unlockedSub0-" + i, true, "profile.es3");
        // The first launch writes the default profile; the second reads back the marks just saved.
        Launch();
        Assert.Equal(clickable, string.Join(" ", Enumerable.Range(0, 15).Where(i => game.main.levels[i].level.interactable)));
        Assert.Equal(completed, string.Join(" ", Enumerable.Range(0, 15).Where(i => game.main.levels[i].completionBacker.activeSelf)));
        Assert.Equal(next, game.main.nextButton.activeSelf);
    }

    [Fact]
    public void HighscoreTabsShowTheProfilesScores()
    {
        Launch();
        ES3.Save("highscore2-1", new Vector3(5, 6, 7), "profile.es3");
        Launch();
        Run("click ClosePostPrompt", "click HighscoreMenu", "wait 1.5", "click NextHS", "click NextHS");
        // The three components of highscore2-1 show as 5 / 6 / 7, each behind its own colour tag,
        // on table 1 of tab 2, so the tab follows the level and the table the sub-level.
        Assert.Equal("<color=#ffffff>5<color=#ffffff> / <color=#ffdb00>6<color=#ffffff> / <color=#ff4000>7", game.main.scoreTables[1].scoreText.text);
        Assert.True(game.main.tabIcons[2].activeSelf);
        Run("click NextHS", "click NextHS");
        Assert.False(game.main.HSNext.activeSelf);
        // Tab 4 is the last: its next arrow hides and another click fails.
        Assert.NotEqual("", game.Run("click NextHS"));
        Run("click PrevHS", "click PrevHS", "click PrevHS", "click PrevHS");
        Assert.False(game.main.HSPrev.activeSelf);
        Assert.Equal(0, game.main.curHSTab);
    }

    [Fact]
    public void SettingsChangeVolumesBloomAndMenuColoursAndFlagASave()
    {
        Launch();
        Run("click ClosePostPrompt", "click SettingsMenu", "wait 1.5", "click Save", "wait 1.2");
        // Saving with nothing changed leaves the save flag off; each setting change below turns it
        // on.
        Assert.False(game.main.saveGame);
        Run("slider sfx 0.2", "slider bgm 0.7", "toggle bloom off");
        Assert.Equal(.2f, game.main.sfxVolume);
        Assert.Equal(.7f, game.main.aud.volume);
        Assert.False(game.main.postScript.enabled);
        Assert.True(game.main.saveGame);

        // SetDetail 1 sends the picked colour to menu colour 1, which the shader sees as Detail2;
        // its green is checked only to within 0.01.
        Run("click ChangeTab 1", "click SetDetail 1", "pick 0.1 0.2 0.3", "wait 3");
        Assert.True(game.main.colorMenu.activeSelf);
        Assert.Equal(new Color(.1f, .2f, .3f), game.main.menuColors[1]);
        Color shown = Shader.GetGlobalColor("Detail2");
        Assert.True(System.Math.Abs(shown.g - .2f) < .01f);
    }

    [Fact]
    public void SaveWritesTheProfileShowsThePopupAndSurvivesARestart()
    {
        Launch();
        // Without SetDetail the pick goes to menu colour 0, saved under detail1.
        Run("click ClosePostPrompt", "click SettingsMenu", "wait 1.5", "slider sfx 0.2", "slider bgm 0.7", "toggle bloom off", "click ChangeTab 1", "pick 0.1 0.2 0.3", "click Save");
        Assert.True(game.save.saveUI.activeSelf);
        // The profile is written by 0.1 s while the save popup shows, and the popup is gone a
        // second later.
        Run("wait 0.1");
        Assert.Equal(.7f, ES3.Load<float>("BGMVolume", "profile.es3"));
        Assert.Equal(new Vector3(.1f, .2f, .3f), ES3.Load<Vector3>("detail1", "profile.es3"));
        Assert.False(ES3.Load<bool>("Bloom", "profile.es3"));
        Run("wait 1");
        Assert.False(game.save.saveUI.activeSelf);

        Launch();
        Assert.Equal(.2f, game.main.sfxSlider.value);
        Assert.Equal(new Color(.1f, .2f, .3f), game.main.menuColors[0]);
        Assert.False(game.main.postToggle.isOn);
        // Saving again after changing only the sfx slider keeps the music volume saved before.
        Run("click SettingsMenu", "wait 1.5", "slider sfx 0.4", "click Save", "wait 0.1");
        Assert.Equal(.7f, ES3.Load<float>("BGMVolume", "profile.es3"));
    }

    [Fact]
    public void HoldingSAndDUnlocksEverySubLevelForGood()
    {
        Launch();
        // S alone is not enough: the unlock menu stays open and nothing unlocks.
        Run("click ClosePostPrompt", "click UnlockMenu", "keys S");
        Assert.True(game.save.unlockMenu.activeSelf);
        Assert.Equal(0, game.main.totalUnlocked);
        Run("keys S D");
        Assert.False(game.save.unlockMenu.activeSelf);
        Assert.False(game.save.unlockButton.activeSelf);
        Assert.Equal(15, game.main.totalUnlocked);
        Assert.True(ES3.Load<bool>("unlockedSub4-14", "profile.es3"));
        Launch();
        Assert.False(game.save.unlockButton.activeSelf);
    }

    [Fact]
    public void NewGameDeletesTheProfileAndStartsAfresh()
    {
        Launch();
        // NewGameClose only shuts the dialog; NewGame below replaces the manager and clears the
        // profile, so the first-run prompt and the unlock button return.
        Run("click ClosePostPrompt", "keys S D", "click NewGameMenu", "click NewGameClose");
        Assert.False(game.save.newGame.activeSelf);
        gameManager before = game.main;
        Run("click NewGameMenu", "click NewGame", "wait 0.1");
        Assert.NotSame(before, game.main);
        Assert.True(game.save.postPrompt.activeSelf);
        Assert.True(game.save.unlockButton.activeSelf);
        Assert.Equal(0, game.main.totalUnlocked);
        Assert.False(ES3.Load<bool>("unlockedSub0-0", "profile.es3"));
    }

    [Fact]
    public void ATutorialShowsOncePausesTimeAndPagesToItsConfirm()
    {
        Launch();
        Run("click ClosePostPrompt", "click LevelMenu", "wait 0.3");
        tutorial t = game.tutorialScript;
        // The first visit to the level menu shows tutorial 0 and stops time by setting timeScale
        // to 0.
        Assert.True(t.tutorials[0].pages[0].activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        Assert.NotEqual("", game.Run("click PrevPage"));
        Run("click NextPage", "click NextPage");
        Assert.True(t.tutorials[0].pages[2].activeSelf);
        Assert.True(t.confirmButton.activeSelf);
        Assert.False(t.nextButton.activeSelf);
        // Paging back from the last page brings page 1 back; two more clicks forward close the
        // tutorial, restore time and save it as seen.
        Run("click PrevPage");
        Assert.True(t.tutorials[0].pages[1].activeSelf);
        Run("click NextPage", "click NextPage");
        Assert.False(t.tutorialRoot.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(ES3.Load<bool>("tutorial0", "profile.es3"));

        Run("wait 1.5", "click MainMenu", "wait 1.5", "click LevelMenu", "wait 0.3");
        Assert.False(t.tutorialRoot.activeSelf);
        // Resetting tutorials shows tutorial 0 again from its first page on the next visit to the
        // level menu.
        Run("wait 1.5", "click ResetMenu", "click ResetTutoria", "click MainMenu", "wait 1.5", "click LevelMenu", "wait 0.3");
        Assert.False(t.resetMenu.activeSelf);
        Assert.True(t.tutorialRoot.activeSelf);
        Assert.True(t.tutorials[0].pages[0].activeInHierarchy);
    }
}
