/*
 * Checks how the player meets the enemies, items, traps, spring and platform of the first level.
 * Each test moves the player with Put next to a named object, advances time with Run, and asserts
 * on that object's state, the saved life and status, and the sound or music lines printed.
 * TouchWalker places the player 0.85 to the left of the walker at ground height, so the following
 * wait ends in a side collision.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests : HostTest
{
    /// <summary>
    /// The walker is looked up again on each access, and Array.Find gives null once no EnemyMove
    /// named walker remains.
    /// </summary>
    private static EnemyMove Walker => Find<EnemyMove>("walker");

    private string TouchWalker(Player player, float seconds)
    {
        Put(player, Walker.transform.position.x - 0.85f, 0.5f);
        return Run("wait " + seconds);
    }

    [Fact]
    public void LandingOnAnEnemyKillsItAndBouncesThePlayer()
    {
        Player player = Play();
        EnemyMove walker = Walker;
        // Dropping from y 2.2 onto the walker is expected to kill it, score 100 and bounce the
        // player back above 1.6.
        Put(player, walker.transform.position.x, 2.2f);
        Run("wait 0.3");
        Assert.True(walker.isDie && player.transform.position.y > 1.6f);
        Assert.Equal(("100", 100), (Find<tk2dTextMesh>("HudText").text, GameSharePref.GetScore()));
        Run("wait 0.5");
        // The dead walker must be destroyed within a further 0.5 s, and Unity's == then treats it
        // as null.
        Assert.True(walker == null);
    }

    [Fact]
    public void SideTouchShrinksABigPlayerBehindAShield()
    {
        Player player = Play(2);
        // Status 2 is the big form: the side hit plays the pipe sound, shrinks the player and
        // shows the protect shield, which must be gone two seconds later.
        Assert.Contains("[sound] pipe", TouchWalker(player, 0.2f));
        Assert.True(player.IsSmall() && player.protect.activeSelf);
        Run("wait 2");
        Assert.False(player.protect.activeSelf);
    }

    [Fact]
    public void SideTouchKillsASmallPlayer()
    {
        Player player = Play();
        Assert.Contains("[sound] mariodie", TouchWalker(player, 0.2f));
        // Life falls from 3 to 2, and the player object is gone after 1.5 s.
        Assert.Equal(2, GameSharePref.GetLife());
        Run("wait 1.5");
        Assert.True(player == null);
    }

    [Fact]
    public void PathEnemyStopsWhilePlayerStandsInItsArea()
    {
        Player player = Play();
        Transform plant = Find<Transform>("plant");
        // At x 23 the player stands in the plant's area, so the plant's y must not change over
        // half a second, while moving the player back to x 0 lets it move again.
        Put(player, 23f, 0.5f);
        Run("wait 0.5");
        float y = plant.position.y;
        Run("wait 0.5");
        Assert.Equal(y, plant.position.y);
        Put(player, 0, 0.5f);
        Run("wait 0.5");
        Assert.NotEqual(y, plant.position.y);
    }

    [Fact]
    public void LifeAndBulletItemsGiveALifeAndStepTheStatusUp()
    {
        Player player = Play();
        // Running right from the start reaches the 1up within 0.6 s, raising life to 4 and making
        // the player big; 0.2 s later the bullet item raises the status to 3.
        Assert.Contains("[sound] 1up", Run("press Right\nwait 0.6"));
        Assert.True(GameSharePref.GetLife() == 4 && player.IsBig());
        Run("wait 0.2");
        Assert.True(player.IsBullet());
        Assert.Equal(3, GameSharePref.GetPlayerStatus());
    }

    [Fact]
    public void StarProtectsAndKillsEnemiesOnTouchFor12Seconds()
    {
        Player player = Play();
        // The star sits at x 35.5: a walker touched while it lasts dies and life stays 3, and
        // after 12 s the theme music returns and the shield goes.
        Put(player, 35.5f, 0.5f);
        Assert.Contains("[music] starman", Run("wait 0.5"));
        EnemyMove walker = Walker;
        TouchWalker(player, 0.1f);
        Assert.True(walker.isDie);
        Assert.Equal(3, GameSharePref.GetLife());
        Assert.Contains("[music] theme", Run("wait 12"));
        Assert.False(player.protect.activeSelf);
    }

    [Fact]
    public void FireShootsBulletsTheWayThePlayerFacesThatKnockEnemiesOver()
    {
        Player player = Play(3);
        Run("joy left\njoy end\npress Fire\nrelease Fire");
        Transform bullet = Object.FindObjectOfType<Bullets>().transform;
        float x = bullet.position.x;
        Run("wait 0.5");
        Assert.True(bullet.position.x < x && x < player.transform.position.x);
        Put(player, 11f, 0.5f);
        string printed = Run("press Right\nrelease Right\npress Fire\nwait 0.6");
        // Splitting on the fire sound gives three parts only when it was printed exactly twice
        // during 0.6 s of holding Fire.
        Assert.Equal(3, printed.Split("[sound] fire").Length);
        Assert.True(Walker.isDie);
    }

    [Fact]
    public void TrapsShrinkOrKillAndThePitKillsEvenUnderTheStar()
    {
        Player player = Play(2);
        // A trap at x 39 is expected to shrink a big player, the star at 35.5 is collected next,
        // and the pit at (59.5, -2) must still kill and cost a life.
        Put(player, 39f, 0.5f);
        Run("press Right\nwait 0.2\nrelease Right");
        Assert.True(player.IsSmall());
        Put(player, 35.5f, 0.5f);
        Run("wait 0.5");
        Put(player, 59.5f, -2f);
        Assert.Contains("[sound] mariodie", Run("wait 0.3"));
        Assert.Equal(2, GameSharePref.GetLife());
    }

    [Fact]
    public void SpringLaunchesThePlayerHigherThanAJump()
    {
        Player player = Play();
        // Dropping onto the spring at x 45 must lift the player to between 4.5 and 6, above the
        // roughly 3 of a high jump, and play its JumpPop clip.
        Put(player, 45f, 1.5f);
        Assert.InRange(Peak(player), 4.5f, 6f);
        Assert.Equal("JumpPop", Find<tk2dSpriteAnimator>("spring").clipName);
    }

    [Fact]
    public void LockPlatformDropsAndCarriesThePlayer()
    {
        Player player = Play();
        Transform platform = Find<Transform>("lockPlatform");
        Put(player, 59.5f, 0.5f);
        Run("wait 0.3");
        Assert.Same(platform, player.transform.parent);
        Run("wait 0.5");
        Assert.True(platform.position.y < -0.5f);
        // The player rides the falling lockPlatform as its child, 0.75 above the platform's y to
        // one decimal place.
        Assert.Equal(platform.position.y + 0.75f, player.transform.position.y, 1);
    }
}
