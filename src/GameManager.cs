/*
 * Runs a level scene's HUD and round lifecycle. Awake loads the level prefab named after the saved
 * stage and fills the labels from GameSharePref. StartTime then begins a countdown that ticks once
 * per second. Score and coin updates are passed to GameSharePref as deltas, and the stored totals
 * are shown again. GameOver spends a life and returns to the map, resetting progress when no lives
 * remain.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rooster;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonGame<GameManager> {

    public GameObject bg;
    public tk2dTextMesh txtScore, txtCoin, txtWorld, txtTime;
    /// <summary>
    /// Seconds left in the round; the 300 default is replaced when StartTime is called.
    /// </summary>
    private int maxTime = 300;

    [HideInInspector]
    public int totalTime;

    public bool IsWin { get; set; }

    private void Awake()
    {        
		// For example, stage "1-1" loads the prefab "[Level1-1]".
		Utils.LoadPrefab("[Level" + GameSharePref.GetStage() + "]", true, false);
        txtCoin.text = "X" + GameSharePref.GetCoin();
        txtWorld.text = GameSharePref.GetStage();
		txtScore.text = GameSharePref.GetScore().ToString();
        AdmobManager.Instance.HideBanner();
        AdmobManager.Instance.RequestInterstitial();
    }

    public void StartTime(int time)
    {
        maxTime = time;
        // Started by name so that GameOver can stop it with StopCoroutine("UpdateTime").
        StartCoroutine("UpdateTime");
    }

    public void UpdateScore(int score, Transform trans)
    {
        // Adds to the stored total rather than replacing it: a stored 200 plus 100 displays 300.
        GameSharePref.SaveScore(score);
        txtScore.text = GameSharePref.GetScore().ToString();
        HudText.Show(trans, score);
    }

    public void UpdateCoin(int coin)
    {
        GameSharePref.SaveCoin(coin);
        txtCoin.text = "X" +GameSharePref.GetCoin();
    }

    IEnumerator UpdateTime()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);
            maxTime--;
            txtTime.text = maxTime.ToString();
            // GameOver stops this coroutine by name, so the countdown does not keep running past
            // zero.
            if(maxTime <= 0)
            {
                GameOver();
            }
        }
    }

    public void DeactiveBG()
    {
        bg.SetActive(false);
    }

    public void ActiveBG()
    {
        bg.SetActive(true);
    }

    public void GameOver(){
        AdmobManager.Instance.ShowInterstitialDirect();
        StopCoroutine("UpdateTime");
        IsWin = true;
        // Removes one life; SaveLife clamps the stored count at zero.
        GameSharePref.SaveLife(-1);
        GameSharePref.SavePlayerStatus(1);
        // After 3 seconds, with no lives left it plays the game-over sound and waits 4 more
        // seconds before resetting and loading the map; otherwise it loads the map at once.
        DOTween.Sequence().AppendInterval(3f).AppendCallback(()=>
        {
            if(GameSharePref.GetLife() <= 0)
            {
                SoundManager.Instance.PlaySound("gameover");
                DOTween.Sequence().AppendInterval(4f).AppendCallback(()=>
                {
                    GameSharePref.ResetGame();
                    Application.LoadLevel("MapScene");
                });
            }else
            {
                Application.LoadLevel("MapScene");
            }
    });
    }

    public void WinGame()
    {
        AdmobManager.Instance.ShowInterstitialDirect();
        StopAllCoroutines();
        IsWin = true;
    }

}
