/// <summary>
/// Frame-rate mode: normal while the app has focus, lowImpact while it has not.
/// </summary>
public enum GraphicsMode
{
    normal,
    lowImpact
}
