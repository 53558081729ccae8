/*
 * Static wrappers around PlayerPrefs for persistent run state: score, coins, lives, stage, player
 * status and a first-launch flag. Score, coin and life saves add a delta to the stored value.
 * Stage and status are overwritten. A missing int key reads as 0, and IsFirst depends on that.
 */
using UnityEngine;

public class GameSharePref {

    public static void SaveScore(int score) {
        int saveScore = PlayerPrefs.GetInt("score") + score;
        PlayerPrefs.SetInt("score", saveScore);
    }

    public static int GetScore() {
        return PlayerPrefs.GetInt("score");
    }

    /// <summary>
    /// Adds the delta and clamps at zero: 1 plus -1 stores 0, and 0 plus -1 also stores 0.
    /// </summary>
    public static void SaveLife(int life) {
		int saveLife = PlayerPrefs.GetInt ("life") + life;
		if (saveLife <= 0) {
			saveLife = 0;
		}
        PlayerPrefs.SetInt("life", saveLife);
    }

    public static int GetLife() {
        return PlayerPrefs.GetInt("life");
    }

    public static void SaveCoin(int coin) {
        int saveCoin = PlayerPrefs.GetInt("coin") + coin;
        PlayerPrefs.SetInt("coin", saveCoin);
    }

    public static int GetCoin() {
        return PlayerPrefs.GetInt("coin");
    }

    public static void SaveStage(string stage) {
        PlayerPrefs.SetString("stage", stage);
    }

    public static string GetStage() {
        return PlayerPrefs.GetString("stage");
    }

    public static void SavePlayerStatus(int status) {
		PlayerPrefs.SetInt("player_status", status);
    }

    public static int GetPlayerStatus() {
        return PlayerPrefs.GetInt("player_status");
    }

	public static void SetFirst() {
		PlayerPrefs.SetInt ("first", 1);
	}

	public static bool IsFirst() {
		return (PlayerPrefs.GetInt ("first") == 0);
	}

    /// <summary>
    /// Keys are deleted first because SaveLife adds to the stored value; with "life" gone it reads
    /// 0, so SaveLife(3) stores exactly 3. The "first" flag is kept.
    /// </summary>
    public static void ResetGame() {
        PlayerPrefs.DeleteKey("stage");
        PlayerPrefs.DeleteKey("player_status");
        PlayerPrefs.DeleteKey("coin");
        PlayerPrefs.DeleteKey("life");
        PlayerPrefs.DeleteKey("score");

        SaveLife(3);
        SavePlayerStatus(1);
        SaveStage("1-1");
    }
}
