/*
 * Checks the menu and map scenes: what the first launch saves, the music and sound toggles, the
 * scene changes behind each button, the map labels built from saved progress, and settings lasting
 * across a host restart. Sprites reads both toggle sprites as one string. Labels joins every
 * UILabel's text in the order FindObjectsOfType returns them, so the expected strings also fix
 * that order.
 */
using UnityEngine;
using Xunit;

public class MenuAndMapTests : HostTest
{
    private static string Sprites => Find<tk2dSprite>("spriteMusic").spriteName + " " + Find<tk2dSprite>("spriteSound").spriteName;
    private static string Labels => string.Join(" ", System.Array.ConvertAll(Object.FindObjectsOfType<UILabel>(), l => l.text));

    [Fact]
    public void FirstLaunchSeedsProgressAndTurnsAudioOn()
    {
        // After 1.25 s the menu music and the banner are expected to be printed, and the logo
        // scaled to 1.1.
        string printed = Run("wait 1.25");
        Assert.Equal((3, "1-1", 1, 1), (GameSharePref.GetLife(), GameSharePref.GetStage(), GameSharePref.GetPlayerStatus(), PlayerPrefs.GetInt("first")));
        Assert.Equal("btn_music btn_sound", Sprites);
        Assert.Contains("[music] menu", printed);
        Assert.Contains("[ad] banner shown", printed);
        Assert.Equal(1.1f, Find<Transform>("logo").localScale.x, 2);
    }

    [Fact]
    public void MusicAndSoundTogglesSaveAndSwapSprites()
    {
        // Turning music off prints that the menu track stopped, and a second Music tap restarts it
        // while sound stays off.
        Assert.Contains("[music stopped] menu", Run("tap Music\ntap Sound"));
        Assert.Equal("btn_music_disable btn_sound_disable", Sprites);
        Assert.False(SoundManager.Instance.IsMusicOn || SoundManager.Instance.IsSoundOn);
        Run("tap Music");
        Assert.True(SoundManager.Instance.music.isPlaying);
        Assert.Equal("btn_music btn_sound_disable", Sprites);
    }

    [Fact]
    public void PlayShowsTheMapAndMoreGamesItsPage()
    {
        Run("tap Play");
        Assert.Equal("MapScene", Engine.scene);
        Run("tap Back\ntap MoreGames");
        Assert.Equal("MoreGameLandscape", Engine.scene);
    }

    [Fact]
    public void MapLabelsShowSavedProgress()
    {
        GameSharePref.SaveScore(1200);
        GameSharePref.SaveCoin(7);
        Run("tap Play");
        Assert.Equal("1200 X 7 1-1 World 1-1 X 3", Labels);
    }

    [Fact]
    public void ResetGameReloadsTheMapWithFreshProgress()
    {
        GameSharePref.SaveScore(1200);
        GameSharePref.SaveStage("1-2");
        GameSharePref.SaveLife(-2);
        // ResetGame must undo the saved score, stage and lowered life, so the map shows 0, 1-1 and
        // X 3.
        Run("tap Play\ntap ResetGame");
        Assert.Equal("0 X 0 1-1 World 1-1 X 3", Labels);
    }

    [Fact]
    public void MapBackGoesToMenuAndPlayToTheGame()
    {
        Run("tap Play\ntap Back");
        Assert.Equal("MenuScene", Engine.scene);
        Assert.Contains("[activity indicator]", Run("tap Play\ntap Play"));
        Assert.Equal("MainGameScene", Engine.scene);
    }

    [Fact]
    public void SavedProgressAndSettingsSurviveARestart()
    {
        Run("tap Music");
        GameSharePref.SaveScore(300);
        Engine.Clear();
        // Re-assigning the same path keeps the prefs file, unlike the constructor, which deletes
        // it first, so the restarted host must read back the score 300 and the music-off setting.
        PlayerPrefs.path = PlayerPrefs.path;
        Host.Start();
        Assert.Equal((300, "1-1", false), (GameSharePref.GetScore(), GameSharePref.GetStage(), SoundManager.Instance.IsMusicOn));
        Assert.Equal("btn_music_disable btn_sound", Sprites);
    }
}
