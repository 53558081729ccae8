/*
 * Drives whole levels through the host's text commands and checks the printed scene, the saved
 * prefs and the live singletons. Each test starts from the empty prefs the HostTest constructor
 * sets up and usually enters the first level with Play. It then alternates Run calls, which
 * advance time or press inputs, with assertions on what that call printed. Put moves the player
 * straight to a pipe, flag or item, so the expected coordinates depend on the level layout the
 * host builds.
 */
using UnityEngine;
using Xunit;

public class GameTests : HostTest
{
    [Fact]
    public void LevelStartsWithHudTimerPlayerAndCamera()
    {
        // The HUD is expected to show the four coins saved here as X4, and the timer to read 299
        // after one second of play.
        GameSharePref.SaveCoin(4);
        Player player = Play();
        string shown = Run("wait 1\nshow");
        foreach (string part in new[] { "txtScore: 0", "txtCoin: X4", "txtWorld: 1-1", "txtTime: 299", "player at (0.00, 0.50)", "camera at (0.00, 3.00)" })
            Assert.Contains(part, shown);
        Assert.NotNull(Find<LevelManager>("[Level1-1]"));
        Assert.Same(player, ControllerManager.Instance.player);
        Assert.Equal("theme", SoundManager.Instance.music.clip.name);
        Assert.True(GameManager.Instance.bg.activeSelf);
    }

    [Fact]
    public void TimeUpCostsALifeThenShowsTheMap()
    {
        Application.LoadLevel("MainGameScene");
        // With only 2 seconds left, wait 2.1 runs the clock past zero, and the life count is then
        // expected to drop from the first-launch 3 to 2.
        Object.FindObjectOfType<LevelManager>().time = 2;
        Assert.Contains("txtTime: 0\n", Run("wait 2.1\nshow"));
        Assert.Equal(2, GameSharePref.GetLife());
        // Three more seconds are expected to be enough for the scene to switch to the map.
        Run("wait 3");
        Assert.Equal("MapScene", Engine.scene);
    }

    [Fact]
    public void LosingTheLastLifePlaysGameoverAndResetsProgress()
    {
        // The lowered life count and the 500 score saved here must both be wiped: after gameover
        // the map shows score 0 and three lives again.
        GameSharePref.SaveLife(-2);
        GameSharePref.SaveScore(500);
        Play().GameOver();
        Assert.Contains("[sound] gameover", Run("wait 3.1"));
        Assert.Equal(0, GameSharePref.GetLife());
        Assert.Contains("scene MapScene\n  txtScore: 0\n  txtCoin: X 0\n  txtWorld: 1-1\n  txtWorldCenter: World 1-1\n  txtLife: X 3", Run("wait 4\nshow"));
    }

    [Fact]
    public void ButtonsJoystickAndKeysRunTurnAndJump()
    {
        Player player = Play();
        // The regex captures the player's x after half a second of running right, and the
        // back-reference \1 requires the camera's x to match it exactly.
        Assert.Matches(@"player at \((3\.\d+), 0.50\), status 1, status_1_Run; camera at \(\1, 3.00\)", Run("press Right\nwait 0.5\nshow"));
        Run("release Right\njoy left\nwait 0.5\njoy end");
        // A negative localScale.x means the player faces left, and x below 1.5 shows the joystick
        // moved them back from about 3.
        Assert.True(player.transform.localScale.x < 0 && player.transform.position.x < 1.5f);
        Assert.Contains("status_1_Idle", Run("press RightArrow\nwait 0.3\nrelease RightArrow\nwait 0.3\nshow"));
        Assert.True(player.transform.localScale.x > 0);
        Run("tap JumpLow");
        // Peak samples 90 frames, so each jump must reach its highest point within that window:
        // about 2 for the low jump and about 3 for the high jump.
        Assert.InRange(Peak(player), 1.9f, 2.1f);
        Run("tap JumpHigh");
        Assert.InRange(Peak(player), 2.9f, 3.1f);
        player.SetPlayerStatus();
        Run("tap JumpLow");
        Assert.InRange(Peak(player), 3.3f, 3.6f);
    }

    [Fact]
    public void ScoreAndCoinsShowOnTheHudAndPointsFloatUp()
    {
        Player player = Play();
        GameManager.Instance.UpdateScore(200, player.transform);
        GameManager.Instance.UpdateCoin(3);
        Assert.Contains("txtScore: 200\n  txtCoin: X3\n  txtWorld: 1-1\n  txtTime: \n  HudText: 200", Run("show"));
        Transform points = Find<Transform>("HudText");
        // The HudText label that UpdateScore spawned is expected to have risen to between 0.8 and
        // 0.9 after 0.4 s and to be inactive by 0.6 s.
        Run("wait 0.4");
        Assert.InRange(points.position.y, 0.8f, 0.9f);
        Run("wait 0.2");
        Assert.False(points.gameObject.activeSelf);
    }

    [Fact]
    public void PipesTakeThePlayerUndergroundAndBack()
    {
        // Pressing Down on the pipe at x 20 is expected to move the player underground to (17,
        // -19.5) and hide the background, while the pipe at x 30 brings them back up at x 32.
        Put(Play(), 20, 2.6f);
        Assert.Matches(@"pipe(.|\n)*player at \(17.00, -19.50\).*camera at \(17.00, -17.00\)", Run("wait 0.2\ntap Down\nwait 0.6\nshow"));
        Assert.False(GameManager.Instance.bg.activeSelf);
        Put(Object.FindObjectOfType<Player>(), 30, -17.4f);
        Assert.Contains("player at (32.00, 2.50), status 1, status_1_Idle; camera at (32.00, 3.00)", Run("wait 0.2\ntap Down\nwait 0.6\nshow"));
        Assert.True(GameManager.Instance.bg.activeSelf);
    }

    [Fact]
    public void FinishPipeSavesTheNextStageAndShowsTheMap()
    {
        Put(Play(), 68, 2.6f);
        // The stage is saved as 1-2 as soon as Down is tapped on the finish pipe at x 68, before
        // the map appears 1.6 s later.
        Run("wait 0.2\ntap Down");
        Assert.Equal("1-2", GameSharePref.GetStage());
        Assert.Contains("txtWorldCenter: World 1-2", Run("wait 1.6\nshow"));
    }

    [Fact]
    public void FinishFlagStopsTheLevelAndShowsTheNextStage()
    {
        Player player = Play();
        Put(player, 74, 0.5f);
        // Walking right from x 74 reaches the flag within 0.3 s, and the player object is
        // destroyed, which Unity's overloaded == reports as equal to null.
        Assert.Contains("[sound] stage_clear", Run("press Right\nwait 0.3"));
        Assert.Equal(("1-2", true, true), (GameSharePref.GetStage(), GameManager.Instance.IsWin, player == null));
        // Tapping Play on the stage-clear screen is expected to load the second level.
        Run("wait 3\ntap Play\nwait 0.1");
        Assert.NotNull(Find<LevelManager>("[Level1-2]"));
    }
}
