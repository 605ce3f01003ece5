/// <summary>
/// Content panels of the main menu; the int value is the panel type that ContentPanelHandler uses.
/// </summary>
public enum ContentPanelType
{
    NONE,
    DEVICEWHEELBASE,
    DEVICEPEDAL
}
