/// <summary>
/// Holds a constant relative path to a bundle file.
/// </summary>
public class PathConst
{
    public const string SC_PATH = "sc/sc.bundle";
}
