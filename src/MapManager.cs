/*
 * Drives the map scene between levels. Start shows the saved score, coins, stage and lives. The
 * buttons reset progress, return to the menu, or load the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rooster;
using UnityEngine.UI;

public class MapManager : MonoBehaviour {

	public UILabel txtScore, txtCoin, txtWorld, txtWorldCenter, txtLife;

    private void Start() {
		txtScore.text = GameSharePref.GetScore ().ToString ();
		txtCoin.text = "X " + GameSharePref.GetCoin ();
		txtWorld.text = GameSharePref.GetStage ();
		txtLife.text = "X " + GameSharePref.GetLife ();
		txtWorldCenter.text = "World " + GameSharePref.GetStage ();
        AdmobManager.Instance.HideBanner();
        AdmobManager.Instance.RequestInterstitial();
    }

	public void OnClickResetGame()
	{
		AdmobManager.Instance.ShowInterstitialDirect();
		// Progress is reset before MapScene reloads, so the new labels show 3 lives and stage 1-1.
		GameSharePref.ResetGame ();
		Application.LoadLevel ("MapScene");
	}

	public void OnClickBack()
	{
		Application.LoadLevel ("MenuScene");
	}

	public void OnClickPlay()
	{
		StartCoroutine("Load");
    }

   /// <summary>
   /// Starts the large activity indicator and yields once so it can appear before the game scene
   /// loads.
   /// </summary>
   IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
        Application.LoadLevel ("MainGameScene");
    }
    
}
