/// <summary>
/// Holds one shared string constant: a Korean word followed by a slash.
/// </summary>
public static class RedBall {
    public const string Str = "빨간공/";
    


}
