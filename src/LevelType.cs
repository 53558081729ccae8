public enum LevelType
{
    Type1,
    Type2,
    Type3
}
