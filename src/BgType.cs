/// <summary>Dark points are underground: the shared background is hidden there.</summary>
public enum BgType
{
    Light,
    Dark
}
