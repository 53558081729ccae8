using Rooster;
using UnityEngine;

/// <summary>Back to the pool when it hits an enemy or a solid, or after lifeTime seconds.</summary>
public class Bullets : MonoBehaviour
{
    public float speed = 12f;
    public float lifeTime = 3f;
    private float direction;
    private float endTime;

    public void Move(float direction)
    {
        this.direction = direction < 0 ? -1 : 1;
        endTime = Time.time + lifeTime;
    }

    private void Update()
    {
        transform.position += new Vector3(direction * speed * Time.deltaTime, 0);
        if (Time.time > endTime)
        {
            PoolUtils.Despawn(transform);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            col.GetComponent<EnemyMove>().EnemyDrop();
            PoolUtils.Despawn(transform);
        }
        else if (!col.isTrigger)
        {
            PoolUtils.Despawn(transform);
        }
    }
}
