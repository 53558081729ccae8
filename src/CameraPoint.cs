using UnityEngine;

/// <summary>
/// Where the camera stands for one part of a level: its height, and the leftmost x it shows.
/// </summary>
public class CameraPoint : MonoBehaviour
{
    public BgType bgType;
}
