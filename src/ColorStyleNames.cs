/// <summary>
/// Names of the colours in ColorStyleUtil's style table.
/// </summary>
public enum ColorStyleNames
{
    Background,
    Primary,
    Secondary,
    Accent,
    Text,
    Disabled
}
