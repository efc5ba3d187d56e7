// Shared by the tests: a fresh profile folder and a game started as the README's command starts it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Game game;

    /// <summary>Starts the game as `start` then `wait 1` would, with a fixed seed.</summary>
    protected Game Launch(int seed = 1)
    {
        game = new Game(folder, seed);
        game.Run("start");
        game.Frames(1);
        return game;
    }

    /// <summary>Opens a sub-level as a player does, closing the tutorials on the way.</summary>
    protected void Open(int subLevel, int column = 0, int seed = 1)
    {
        Launch(seed);
        Run("click ClosePostPrompt");
        if (subLevel > 0)
            Run("keys S D");
        Run("click LevelMenu", "wait 1");
        CloseTutorial();
        Run("wait 1.5", "click SetColumn " + column, "click SelectLevel " + subLevel, "wait 1");
        CloseTutorial();
        Run("wait 1.6");
    }

    protected void CloseTutorial()
    {
        while (game.tutorialScript.tutorialRoot.activeSelf)
            Run("click NextPage");
    }

    protected bool WaitFor(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Frame();
        return done();
    }

    protected void Drag(Vector3 from, Vector3 to)
    {
        Vector3 a = game.cam.WorldToScreenPoint(from), b = game.cam.WorldToScreenPoint(to);
        Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
    }

    /// <summary>The distance from p to the segment from a to b.</summary>
    static float Gap(Vector3 a, Vector3 b, Vector3 p)
    {
        Vector3 d = b - a;
        float t = Mathf.Clamp01(Vector3.Dot(p - a, d) / Vector3.Dot(d, d));
        return Vector3.Distance(a + d * t, p);
    }

    /// <summary>
    /// A drifting tile in view and a slot that fits it, such that a straight drag reaches the slot
    /// without touching another slot or the wheel body; with no test for a slot, the drag goes to
    /// the wheel body and touches no slot.
    /// </summary>
    protected (shapeTile tile, shapeSlot slot) Find(Func<shapeTile, shapeSlot, bool> fits = null)
    {
        foreach (shapeTile t in Engine.FindAll<shapeTile>().Where(t => !t.bomb && Math.Abs(t.transform.position.x) < 4))
        {
            Vector3 from = t.transform.position;
            if (fits == null && game.wheelScript.tiles.All(o => Gap(from, Vector3.zero, o.transform.position) > 1))
                return (t, null);
            foreach (shapeSlot s in game.wheelScript.tiles.Where(s => fits != null && fits(t, s)))
                if (Gap(from, s.transform.position, Vector3.zero) > 2 && game.wheelScript.tiles.All(o => o == s || Gap(from, s.transform.position, o.transform.position) > 1))
                    return (t, s);
        }
        return (null, null);
    }

    /// <summary>Waits for a tile that fits, and drags it there; returns the slot, null for the body.</summary>
    protected shapeSlot DragWhen(Func<shapeTile, shapeSlot, bool> fits = null)
    {
        Assert.True(WaitFor(() => Find(fits).tile != null));
        var (tile, slot) = Find(fits);
        Drag(tile.transform.position, slot == null ? Vector3.zero : slot.transform.position);
        return slot;
    }

    protected shapeSlot Match() => DragWhen((t, s) => t.shape == s.shape && !s.set);

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.Equal("", game.Run(line));
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }
}
