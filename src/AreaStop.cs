using UnityEngine;

/// <summary>While the player stands in this area, enemyMove's path is stopped.</summary>
public class AreaStop : MonoBehaviour
{
    public EnemyMove enemyMove;
}
