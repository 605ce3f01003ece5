/// <summary>
/// Visual state of a button, used to pick its colours.
/// </summary>
public enum ButtonState
{
    NORMAL,
    HIGHLIGHTED,
    PRESSED,
    SELECTED,
    DISABLED
}
