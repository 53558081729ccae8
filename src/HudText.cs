/*
 * Spawns a pooled score label at a transform's position, floats it upward, then returns it to the
 * pool.
 */
using Rooster;
using UnityEngine;
using DG.Tweening;

public class HudText
{
    public static void Show(Transform trans, int score)
    {
        Transform t = PoolUtils.Spawn("HudText", trans.position, Quaternion.identity);

        t.GetComponent<tk2dTextMesh>().text = score.ToString();
        // Rises 0.4 units over 0.5 seconds; only then is it despawned.
        t.DOMoveY(t.position.y + 0.4f, 0.5f).OnComplete(() =>
        {
            PoolUtils.Despawn(t);
        });
    }


}
