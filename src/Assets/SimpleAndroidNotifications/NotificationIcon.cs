/*
 * Small-icon choices with fixed numeric values 0 to 5; NotificationParams.SmallIcon takes one of
 * them.
 */
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Google Material Design icons
    /// </summary>
    public enum NotificationIcon
    {
        Bell = 0,
        Clock = 1,
        Event = 2,
        Heart = 3,
        Message = 4,
        Star = 5,
    }
}
