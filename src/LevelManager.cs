/*
 * On Start, sets up the level: starts the GameManager timer with this level's time, spawns the
 * player at the check point, hands it to ControllerManager and the camera follower, and chooses
 * the background and music by level type.
 */
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;

public class LevelManager : SingletonGame<LevelManager> {

    public Transform checkPoint;
    public List<CameraPoint> cameraPoints;
    public LevelType levelType;
    public int time;

    private void Start()
    {
        SingletonGame<GameManager>.Instance.StartTime(time);
        // Sorted by GameObject name, so index 0 is the alphabetically first point, and at least
        // one must exist in the scene.
        cameraPoints = FindObjectsOfType<CameraPoint>().OrderBy(d => d.name).ToList();
        Player player =  PoolUtils.Spawn<Player>("[PlayerNew]", checkPoint.position, Quaternion.identity);
        // ControllerManager's handlers call this player directly, so it is assigned immediately
        // after spawning.
        SingletonGame<ControllerManager>.Instance.player = player;
        SmoothFollow.Instance.SetPlayer(player.GetComponent<Prime31.CharacterController2D>());
        SmoothFollow.Instance.SetCurrentPointCamera(cameraPoints[0]);
        // Type2 and Type3 levels hide the GameManager background.
        if(levelType == LevelType.Type2 || levelType == LevelType.Type3) {
            SingletonGame<GameManager>.Instance.DeactiveBG();
        }

        if (levelType == LevelType.Type1) {
			SoundManager.Instance.PlayMusic ("theme");
		} else if (levelType == LevelType.Type2) {
			SoundManager.Instance.PlayMusic ("theme");
		} else if (levelType == LevelType.Type3) {
			SoundManager.Instance.PlayMusic ("theme");
		}
    }
}
