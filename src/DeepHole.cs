using UnityEngine;

/// <summary>A pipe's mouth: the player comes out at outObj, the camera at pointCamera.</summary>
public class DeepHole : MonoBehaviour
{
    public Transform outObj;
    public CameraPoint pointCamera;
}
