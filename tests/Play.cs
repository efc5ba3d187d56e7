// Shared by the tests: a fresh profile folder and a game started as the README's command starts it.
using System;
using System.IO;
using Example;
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
