/// <summary>
/// Holds tag strings as constants so tag lookups share one spelling.
/// </summary>
public static class Tag
{
    public const string GameMain = "GameMain";
    public const string SpecialZone = "SpecialZone";
    public const string Prize = "Prize";
}
