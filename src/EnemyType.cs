public enum EnemyType
{
    Walk,
    ByPath
}
