/*
 * Runs the title menu. Start wires the button press events, animates the logo, and does
 * first-launch setup of saved state. It also matches the music and sound sprites to SoundManager's
 * current flags. The music and sound buttons flip their flag and swap the sprite to match.
 */
using UnityEngine;
using DG.Tweening;
using Rooster;
using UnityEngine.UI;

public class MenuManager : SingletonGame<MenuManager> {

	public tk2dButton btnPlay, btnLeaderboard, btnMoreGames, btnMusic, btnSound;
    public tk2dSprite spriteMusic, spriteSound;
    public Transform logo;

	private void Start () {
		btnPlay.ButtonDownEvent += OnClickPlay;
		btnLeaderboard.ButtonDownEvent += OnClickLeaderboard;
		btnMoreGames.ButtonDownEvent += OnClickMoreGames;
		btnMusic.ButtonDownEvent += OnClickMusic;
		btnSound.ButtonDownEvent += OnClickSound;
		// Scales the logo to 1.2x over 2.5 seconds and back again endlessly (-1 loops, yoyo).
		logo.DOScale(Vector3.one * 1.2f, 2.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		// True while "first" is 0 or missing; SetFirst at the end makes this setup run once, and
		// ResetGame does not clear that flag.
		if (GameSharePref.IsFirst ()) {
			SoundManager.Instance.MusicOn();
			SoundManager.Instance.SoundOn();
			GameSharePref.SaveLife (3);
			GameSharePref.SaveStage("1-1");
			GameSharePref.SavePlayerStatus(1);
			GameSharePref.SetFirst ();
		}

		if (SoundManager.Instance.IsMusicOn) {
			spriteMusic.SetSprite ("btn_music");
			SoundManager.Instance.PlayMusic ("menu");
		} else {
			spriteMusic.SetSprite ("btn_music_disable");
		}

		if (SoundManager.Instance.IsSoundOn) {
			spriteSound.SetSprite ("btn_sound");
		} else {
			spriteSound.SetSprite ("btn_sound_disable");
		}
        AdmobManager.Instance.ShowBanner();
        // Player status goes back to 1 on every menu visit, not only the first.
        GameSharePref.SavePlayerStatus(1);

    }

	private void OnClickSound(tk2dButton source){
		if (SoundManager.Instance.IsSoundOn) {
			SoundManager.Instance.SoundOff ();
			spriteSound.SetSprite ("btn_sound_disable");
		} else {
			SoundManager.Instance.SoundOn ();
			spriteSound.SetSprite ("btn_sound");
		}
	}

	private void OnClickMusic(tk2dButton source) {
		if (SoundManager.Instance.IsMusicOn) {
			SoundManager.Instance.MusicOff ();
			spriteMusic.SetSprite ("btn_music_disable");
		} else {
			SoundManager.Instance.MusicOn ();
			spriteMusic.SetSprite ("btn_music");
		}
		// Runs after either branch, so the menu track is requested whether music was just turned
		// on or off.
		SoundManager.Instance.PlayMusic ("menu");
	}

	private void OnClickMoreGames(tk2dButton source){
		Application.LoadLevel ("MoreGameLandscape");
	}

	private void OnClickLeaderboard(tk2dButton source) {
	}

	private void OnClickPlay(tk2dButton source) {
		Application.LoadLevel ("MapScene");
	}

    
}
