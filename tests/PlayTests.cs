/*
 * Each test opens sub-level 0 or 12 through the shared Play helpers, waits for drifting tiles,
 * drags or taps them, and then checks score, slot state, time buffer, camera, shader and played
 * sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Play
{
    [Fact]
    public void MatchingTileScoresFillsTheSlotAndTakesTimeOff()
    {
        Open(0);
        float angle = game.wheelScript.transform.eulerAngles.z;
        Assert.True(WaitFor(() => Engine.FindAll<shapeTile>().Any(t => t.transform.position.y > 3) && Engine.FindAll<shapeTile>().Any(t => t.transform.position.y < -3)));
        Assert.NotEqual(angle, game.wheelScript.transform.eulerAngles.z);
        // The time buffer is read only once a matching pair is reachable, so Match drags right
        // after the snapshot.
        Assert.True(WaitFor(() => Find((t, s) => t.shape == s.shape).tile != null));
        float time = game.main.timeBuffer;
        shapeSlot slot = Match();
        Assert.Equal(1, game.main.score);
        Assert.True(slot.set);
        Assert.True(game.main.timeBuffer < time);
        Assert.Contains("tileSet", AudioSource.played);
    }

    [Fact]
    public void WrongShapeOrWheelBodyBreaksTheTileWithAShake()
    {
        Open(0);
        // The first drag goes to a slot of another shape and the second to the wheel body, so the
        // crush sound is expected twice.
        shapeSlot slot = DragWhen((t, s) => t.shape != s.shape);
        Assert.False(slot.set);
        Vector3 origin = game.cam.transform.position;
        Assert.True(WaitFor(() => game.cam.transform.position != origin, .2f));
        DragWhen();
        Assert.Equal(0, game.main.score);
        Assert.Equal(2, AudioSource.played.Count(c => c == "tileCrush"));
        Assert.False(game.main.tileGrabbed);
    }

    [Fact]
    public void OnABonusStageTheWheelTurnsBackAndATappedBombLocksBombs()
    {
        Open(12);
        float angle = game.wheelScript.transform.eulerAngles.z;
        game.Frames(.1f);
        // Adding 540, taking the remainder and subtracting 180 puts the turn in -180 to 180; from
        // 10 to 355 degrees gives 345, then 165, then -15: a backward turn.
        Assert.True((game.wheelScript.transform.eulerAngles.z - angle + 540) % 360 - 180 < 0);

        // Find skips bombs, so a bomb in view is awaited on its own, for up to 60 seconds.
        Assert.True(WaitFor(() => Engine.FindAll<shapeTile>().Any(t => t.bomb && System.Math.Abs(t.transform.position.x) < 4), 60));
        Vector3 bomb = game.cam.WorldToScreenPoint(Engine.FindAll<shapeTile>().First(t => t.bomb).transform.position);
        Run($"tap {bomb.x:0} {bomb.y:0}");
        Assert.True(game.wheelScript.bombLocked);
        Assert.Equal(1, Shader.GetGlobalFloat("Crack"));
        Assert.Contains("atom", AudioSource.played);
        // The lock must still hold after 3.9 seconds and be gone by 4.1.
        game.Frames(3.9f);
        Assert.True(game.wheelScript.bombLocked);
        game.Frames(.2f);
        Assert.False(game.wheelScript.bombLocked);
    }

    [Fact]
    public void FillingEverySlotBeforeTheRippleReturnsGivesTheBonus()
    {
        Open(0);
        int sets = 0;
        // Matches every open slot it can, counting each; the score passing that count shows the
        // bonus has landed.
        Assert.True(WaitFor(() => { if (Find((t, s) => t.shape == s.shape && !s.set).tile != null) { Match(); sets++; } return game.main.score > sets; }, 40));
        // The bonus adds 5 on top of one point per match.
        Assert.Equal(sets + 5, game.main.score);
        Assert.Contains("bonus", AudioSource.played);
        game.Frames(.05f);
        Assert.True(Time.timeScale < 1);
        Assert.All(game.wheelScript.tiles, s => Assert.False(s.set));
    }

    [Fact]
    public void APartialFillResetsWhenTheRippleReturns()
    {
        Open(0);
        shapeSlot slot = Match();
        // The ripple returns between 1.9 and 2.1 seconds after the match.
        game.Frames(1.9f);
        Assert.True(slot.set);
        game.Frames(.2f);
        Assert.False(slot.set);
        Assert.Equal(0, game.wheelScript.setTiles);
    }
}
