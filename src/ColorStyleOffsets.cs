/// <summary>
/// Shift applied to a style colour: none, lighter or darker by ColorStyleUtil's fixed step.
/// </summary>
public enum ColorStyleOffsets
{
    None,
    Light,
    Dark
}
