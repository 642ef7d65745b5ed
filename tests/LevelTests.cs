/*
 * xUnit tests that drive a Level through text commands and match substrings of its status line.
 * Every command but wait advances one 0.02 s frame, so timing checks count frames; Game's statics
 * are reset by each Level's first frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// xUnit builds a new class instance per test, so each test starts with its own Level.
    /// </summary>
    private Level level = new Level();

    /// <summary>
    /// Runs the commands in order, then checks that the status contains the given text.
    /// </summary>
    private void Expect(string status, params string[] commands)
    {
        foreach (string command in commands) level.Command(command);
        Assert.Contains(status, level.Status());
    }

    [Fact]
    public void WalkSetsVelocityAndFacingButNotWhilePaused()
    {
        // The move sent while paused is expected to leave the velocity and facing from move -1.
        Expect("vel=(-50.00, 0.00) gravity=1.00 kinematic=False facing=left", "move -1", "pause", "move 1", "pause");
    }

    [Fact]
    public void JumpFromGroundOffTheWallOrOnceInTheAir()
    {
        // A jump before any landing is expected to do nothing.
        Expect("vel=(0.00, 0.00)", "jump");
        Expect("vel=(0.00, 100.00)", "land ground", "jump");
        Expect("vel=(-50.00, 100.00)", "take walljump", "leave", "wall on", "jump");
        Expect("vel=(-40.00, 100.00)", "take doublejump", "wall off", "jump", "jump");
        Expect("vel=(-32.00, 100.00)", "land ground", "leave", "jump");
    }

    [Fact]
    public void DashOnlyWithPowerupAndWithoutGravityUntilControlReturns()
    {
        Expect("vel=(0.00, 0.00)", "dash");
        // wait 0.2 is 10 frames, after the frames of take and dash.
        Expect("vel=(150.00, 0.00) gravity=0.00", "take dash", "dash", "wait 0.2");
        Expect("gravity=1.00", "wait 0.1");
    }

    [Fact]
    public void StompBreaksTheFloorOnlyWithPowerup()
    {
        Expect("gone=[]", "land floor", "stomp", "take stomp", "leave", "stomp");
        Expect("gone=[floor]", "land floor", "stomp");
        // A fresh Level shows that stomp without landing breaks nothing.
        level = new Level();
        Expect("gone=[]", "take stomp", "stomp");
    }

    [Fact]
    public void SnowflakeCountsOnceAndIsGoneAfterTwoSeconds()
    {
        // Taking the same flake twice is expected to count it once.
        Expect("flakes=1<size=-12> / 3</size>", "take flake2", "take flake2");
        Expect("gone=[]", "wait 1.9");
        Expect("gone=[flake2]", "wait 0.1");
    }

    [Fact]
    public void PowerupMessageShowsFadesAndHides()
    {
        Expect("shown=[dashMessage:0.5", "take dash", "wait 4.5");
        Expect("shown=[]", "wait 0.6");
    }

    [Fact]
    public void EnemyRespawnsFromTheCheckpointAndExplainsOnce()
    {
        Expect("pos=(180.00, 29.40)", "reach cp2", "hit");
        Expect("pos=(180.00, 0.00) vel=(50.00, 0.00)", "wait 1", "move 1");
        Expect("shown=[explainMessage:1.00]");
        Expect("shown=[]", "wait 5", "hit", "wait 1");
    }

    [Fact]
    public void WaterFollowsTheSplashThenRespawns()
    {
        level.Player.transform.position = new Vector3(200, -20, 0);
        Expect("underwater=True respawning=False", "water");
        Assert.Same(level.Objects["splash"].transform, level.Objects["camera"].GetComponent<DampedFollow>().Target);
        Assert.Equal(200, level.Objects["splash"].transform.position.x);
        Expect("underwater=False respawning=True", "wait 1.1");
    }

    [Fact]
    public void PauseFreezesBodiesAndHoldsTheEndOfARespawn()
    {
        // Started is set by hand: pause is expected to do nothing before the game has started.
        Game.Started = false;
        Expect("paused=False", "pause");
        Game.Started = true;
        Expect("vel=(0.00, 0.00) gravity=1.00 kinematic=True", "move 1", "pause");
        Expect("vel=(50.00, 0.00) gravity=1.00 kinematic=False", "pause");
        Expect("respawning=True", "hit", "pause", "wait 1.5");
        Expect("respawning=False", "pause", "wait 0.6");
    }

    [Fact]
    public void QuitKeyQuits()
    {
        level.Command("quit");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void CameraFollowsAheadOfMoveInput()
    {
        // wait 2 runs 100 frames; closing a tenth of the 10-unit gap per frame leaves 0.9^100,
        // about 0.00003 of it, so the camera sits at the goal.
        Expect("camera=(10.00, 0.00)", "move 1", "wait 2");
    }

    [Fact]
    public void DecorationsTurn()
    {
        Transform wobble = level.Objects["wobble"].transform, flake = level.Objects["flake1"].transform;
        float wobbleAngle = wobble.localEulerAngles.z, flakeAngle = flake.localEulerAngles.z;
        level.Command("wait 0.1");
        Assert.NotEqual(wobbleAngle, wobble.localEulerAngles.z);
        // wait 0.1 is 5 frames; the flake is expected to turn by -1.5 degrees, to three decimals.
        Assert.Equal(flakeAngle - 1.5f, flake.localEulerAngles.z, 3);
    }

    [Fact]
    public void WaterGizmoCoversTheCollider()
    {
        StringWriter output = new();
        Console.SetOut(output);
        level.Command("gizmos");
        // Center is the water's position (200, -20) plus the box offset (0, 5); size is the box
        // size.
        Assert.Contains("center=(200.00, -15.00, 0.00) size=(40.00, 10.00, 0.00) color=RGBA(0.000, 0.600, 1.000, 0.500)", output.ToString());
    }
}
