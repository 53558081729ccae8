using Prime31;
using Rooster;
using UnityEngine;

/// <summary>Follows the player's x at the camera point's height, never left of the point.</summary>
public class SmoothFollow : SingletonGame<SmoothFollow>
{
    private CharacterController2D player;
    private CameraPoint cameraPoint;

    public void SetPlayer(CharacterController2D player)
    {
        this.player = player;
    }

    public void SetCurrentPointCamera(CameraPoint point)
    {
        cameraPoint = point;
    }

    public CameraPoint GetCameraPoint()
    {
        return cameraPoint;
    }

    private void LateUpdate()
    {
        if (player == null || cameraPoint == null)
        {
            return;
        }
        Vector3 point = cameraPoint.transform.position;
        transform.position = new Vector3(Mathf.Max(player.transform.position.x, point.x), point.y, transform.position.z);
    }
}
