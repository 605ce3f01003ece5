/// <summary>
/// Notification dialogs close after their time; UserAsk dialogs wait for a button.
/// </summary>
public enum DialogType
{
    Notification,
    UserAsk
}
