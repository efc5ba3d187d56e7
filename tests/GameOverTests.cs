/*
 * Plays a level out and checks the end screen: a score of 99 gives the retry menu, 100 completes
 * the sub-level and saves it, and continue advances, wrapping after the last sub-level of the last
 * level.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    [Fact]
    public void UnderOneHundredShowsRetryAndReloadBringsTheWheelBack()
    {
        Open(0);
        game.main.score = 99;
        // 43 seconds of frames let the level end; a score one short of 100 must leave sub-level
        // 0-0 locked.
        game.Frames(43);
        Assert.True(game.main.retryMenu.activeInHierarchy);
        Assert.False(game.main.continueMenu.activeSelf);
        Assert.False(ES3.Load<bool>("unlockedSub0-0", "profile.es3"));

        Run("click Reload", "wait 2");
        Assert.True(game.main.gameUI.activeSelf);
        Assert.All(game.wheelScript.tiles, s => Assert.True(s.gameObject.activeInHierarchy));
        Match();
        Assert.Equal(1, game.main.score);
    }

    [Fact]
    public void OneHundredCompletesTheSubLevelKeepsTheBestScoreAndContinues()
    {
        Open(0, column: 1);
        game.main.score = 100;
        game.Frames(43);
        Assert.True(game.main.continueMenu.activeInHierarchy);
        Assert.True(ES3.Load<bool>("unlockedSub0-0", "profile.es3"));
        // Opened on column 1, the score is kept in the y component of the saved highscore vector.
        Assert.Equal(new Vector3(0, 100, 0), ES3.Load<Vector3>("highscore0-0", "profile.es3"));

        Run("click Continue", "wait 2");
        Assert.Equal(1, game.main.curSubLevel);
        Assert.True(game.main.gameUI.activeSelf);
    }

    [Fact]
    public void ContinueAfterTheLastSubLevelOfTheLastLevelWrapsToTheFirst()
    {
        Open(0);
        game.main.curLevel = 4;
        game.main.curSubLevel = 14;
        game.main.score = 100;
        game.Frames(43);
        Run("click Continue", "wait 2");
        Assert.Equal(0, game.main.curLevel);
        Assert.Equal(0, game.main.curSubLevel);
        Assert.Equal(2, game.wheelScript.tiles.Length);
    }
}
