using DG.Tweening;
using Prime31;
using Rooster;
using UnityEngine;

/// <summary>
/// Walkers walk and turn back at a solid. ByPath enemies rise pathHeight out of their pipe and sink
/// back, unless their path is stopped. Each death sets isDie once and wins score points.
/// </summary>
public class EnemyMove : MonoBehaviour
{
    public EnemyType enemyType;
    public float speed = 2f;
    public float pathHeight = 1.5f;
    public int score = 100;

    [HideInInspector]
    public bool isDie;

    private CharacterController2D controller;
    private float direction = -1;
    private float pathBottom;
    private bool isStop;

    private void Start()
    {
        controller = GetComponent<CharacterController2D>();
        pathBottom = transform.position.y;
    }

    private void Update()
    {
        if (isDie)
        {
            return;
        }
        if (enemyType == EnemyType.ByPath)
        {
            if (!isStop)
            {
                MovePath();
            }
            return;
        }
        controller.move(new Vector3(direction * speed * Time.deltaTime, 0));
        if (controller.velocity.x == 0)
        {
            direction = -direction;
        }
    }

    private void MovePath()
    {
        Vector3 position = transform.position;
        float target = direction > 0 ? pathBottom + pathHeight : pathBottom;
        position.y += direction * speed * Time.deltaTime;
        if ((position.y - target) * direction >= 0)
        {
            position.y = target;
            direction = -direction;
        }
        transform.position = position;
    }

    public void StopEnmPath()
    {
        isStop = true;
    }

    public void PlayEnmPath()
    {
        isStop = false;
    }

    /// <summary>Stomped: flattened, then removed.</summary>
    public void EnemyDeath()
    {
        if (Die())
        {
            transform.localScale = new Vector3(transform.localScale.x, 0.5f, 1);
            Destroy(gameObject, 0.5f);
        }
    }

    /// <summary>Knocked over: turned upside down, it falls out of the level.</summary>
    public void EnemyDrop()
    {
        if (Die())
        {
            transform.localScale = new Vector3(transform.localScale.x, -1, 1);
            transform.DOMoveY(transform.position.y - 10, 1f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }

    /// <summary>A path enemy killed: removed at once.</summary>
    public void EnemyTreeDeath()
    {
        if (Die())
        {
            Destroy(gameObject);
        }
    }

    private bool Die()
    {
        if (isDie)
        {
            return false;
        }
        isDie = true;
        SingletonGame<GameManager>.Instance.UpdateScore(score, transform);
        return true;
    }
}
