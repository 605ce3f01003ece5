/// <summary>
/// Fade direction; the main scene sets FadeOut on FadeUpImage.
/// </summary>
public enum FadeType
{
    FadeIn,
    FadeOut
}
