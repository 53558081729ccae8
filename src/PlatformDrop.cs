using DG.Tweening;
using UnityEngine;

/// <summary>Drops away shortly after it is first landed on, then is removed.</summary>
public class PlatformDrop : MonoBehaviour
{
    public float delay = 0.5f;
    private bool isDrop;

    /// <summary>Called on every collision with the player; the first starts the drop.</summary>
    public void Action()
    {
        if (isDrop)
        {
            return;
        }
        isDrop = true;
        DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
        {
            transform.DOMoveY(transform.position.y - 10, 2f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
    }
}
