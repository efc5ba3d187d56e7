using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : Play
{
    [Fact]
    public void AMovingTileLeavesFadingGhostsThatAreRecycled()
    {
        Open(0);
        Assert.True(WaitFor(() => Engine.FindAll<shapeTile>().Any(t => System.Math.Abs(t.transform.position.x) < 3)));
        shapeTile tile = Engine.FindAll<shapeTile>().First(t => System.Math.Abs(t.transform.position.x) < 3);
        float x = tile.transform.position.x;
        game.Frames(1 / 60f);
        Vector3 at = tile.transform.position;
        trail[] ghosts = tile.trails.Where(g => g.rend.color.a > 0).ToArray();
        Assert.True(ghosts.Length >= 3);
        Assert.All(ghosts, g => Assert.Equal(tile.rend.sprite, g.rend.sprite));
        // Ghosts must lie behind the tile's motion: if it moved from x 1.0 to 1.2, at.x - x is
        // 0.2, and a ghost at 1.1 gives -0.1 times 0.2, below zero; they also share its height.
        Assert.All(ghosts, g => Assert.True((g.transform.position.x - at.x) * (at.x - x) <= 0 && g.transform.position.y == at.y));
        trail ghost = ghosts[0];
        Assert.True(WaitFor(() => ghost.rend.color.a == 0, .6f));
        // A fully faded ghost is parked at x 10, then within another 0.6 s shows again, reused
        // rather than replaced.
        Assert.Equal(new Vector3(10, 0, 0), ghost.transform.position);
        Assert.True(WaitFor(() => ghost.rend.color.a > 0, .6f));
    }

    [Fact]
    public void TheSplashTileDropsTranslucentCopies()
    {
        game = new Example.Game(folder, 1);
        game.Frames(.5f);
        Image[] copies = Engine.FindAll<Image>().Where(i => i.gameObject.name == "tileTrail(Clone)").ToArray();
        Assert.True(copies.Length >= 3);
        Assert.All(copies, c => Assert.Equal(game.splashTile.tile.sprite, c.sprite));
        Assert.All(copies, c => Assert.True(c.color.a < 1));
    }

    [Fact]
    public void TestShakeMovesTheCameraAndReturnsItAndTheEffectRunsEveryFrame()
    {
        Launch();
        Vector3 origin = game.cam.transform.position;
        int passes = Graphics.blits;
        game.Frames(1);
        // One pass per frame: a second at 60 frames gives 60 more blits.
        Assert.Equal(passes + 60, Graphics.blits);
        Assert.Same(game.cam.GetComponent<PostEffect>().effect, Graphics.lastMaterial);

        game.cam.GetComponent<screenShake>().testShake = true;
        Assert.True(WaitFor(() => game.cam.transform.position != origin, .5f));
        game.Frames(1);
        Assert.Equal(origin, game.cam.transform.position);
    }
}
