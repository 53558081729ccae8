// Stand-in for the touch joystick plug-in: the host pushes it left or right, or lets it go.
using System;
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
    public event Action onMoveLeft;
    public event Action onMoveRight;
    public event Action onMoveEnd;

    public void Move(float x) => (x < 0 ? onMoveLeft : x > 0 ? onMoveRight : onMoveEnd)?.Invoke();
}
