using UnityEngine;

/// <summary>The camera's height for one part of a level, and the leftmost x it shows.</summary>
public class CameraPoint : MonoBehaviour
{
    public BgType bgType;
}
