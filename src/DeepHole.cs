using UnityEngine;

/// <summary>
/// A pipe's mouth: the player comes out at outObj, where the camera takes pointCamera.
/// </summary>
public class DeepHole : MonoBehaviour
{
    public Transform outObj;
    public CameraPoint pointCamera;
}
