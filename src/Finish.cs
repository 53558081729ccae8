using DG.Tweening;
using UnityEngine;

/// <summary>The flag (tag Finish) or the finish pipe (tag Respawn); stage is where it leads.</summary>
public class Finish : MonoBehaviour
{
    public string stage;

    /// <summary>The flag's end of the level: after a short pause the map shows.</summary>
    public void FinishStage()
    {
        DOTween.Sequence().AppendInterval(3f).AppendCallback(() =>
        {
            Application.LoadLevel("MapScene");
        });
    }
}
