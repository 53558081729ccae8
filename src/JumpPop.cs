using UnityEngine;

/// <summary>A spring: the player is launched to jumpHeight.</summary>
public class JumpPop : MonoBehaviour
{
    public float jumpHeight = 5f;

    public void Action()
    {
        GetComponent<tk2dSpriteAnimator>().Play("JumpPop");
    }
}
