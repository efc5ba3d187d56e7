/*
 * Starts the game from its splash scene and from a fresh profile, checking the hand-over to the
 * main menu and the defaults written on first run, including the bloom question that one answer
 * silences for good.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : Play
{
    [Fact]
    public void SplashWaitsForStartThenHandsOverToMain()
    {
        game = new Example.Game(folder, 1);
        game.Frames(1);
        Assert.Null(game.main);
        game.Run("start");
        game.Frames(.1f);
        Assert.False(game.splash.gameObject.activeSelf);
        Assert.True(game.main.mainMenu.activeInHierarchy);
    }

    [Fact]
    public void FirstRunWritesDefaultsAndAsksAboutBloom()
    {
        Launch();
        Assert.True(ES3.Load<bool>("Bloom", "profile.es3"));
        Assert.False(ES3.Load<bool>("unlockedSub4-14", "profile.es3"));
        Assert.Equal(.5f, ES3.Load<float>("BGMVolume", "profile.es3"));
        Assert.True(game.save.postPrompt.activeSelf);
        Vector3 saved = ES3.Load<Vector3>("detail1", "profile.es3");
        // The saved detail1 vector holds the red, green and blue of the first menu colour, which
        // is also set on the shader as Detail1.
        Assert.Equal(new Color(saved.x, saved.y, saved.z), game.main.menuColors[0]);
        Assert.Equal(game.main.menuColors[0], Shader.GetGlobalColor("Detail1"));

        Run("click DisableBloom");
        Assert.False(ES3.Load<bool>("Bloom", "profile.es3"));
        Assert.False(game.save.postPrompt.activeSelf);

        Launch();
        Assert.False(game.save.postPrompt.activeSelf);
        Assert.False(game.main.postToggle.isOn);
    }
}
