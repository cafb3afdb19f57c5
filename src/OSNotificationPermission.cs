/// <summary>
/// Three notification permission states: undecided, denied or authorized.
/// </summary>
public enum OSNotificationPermission
{
    NotDetermined,
    Denied,
    Authorized
}
