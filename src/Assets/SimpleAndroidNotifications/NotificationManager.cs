/*
 * Schedules and cancels local notifications through the Java half of this package, which lives in the
 * Android build and is reached with AndroidJavaClass.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Each send builds the parameters in a NotificationParams and passes them to the Java
    /// scheduler as separate arguments in a fixed order.
    /// </summary>
    public static class NotificationManager
    {
        private const string JavaClass = "com.game.notifications.NotificationScheduler";
        /// <summary>
        /// Kept only in memory: the first send in a run gets id 1, the next 2, and so on.
        /// </summary>
        private static int lastId;

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            NotificationParams notification = new NotificationParams
            {
                Id = ++lastId,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                Sound = true,
                Vibrate = true,
                Light = true,
                LargeIcon = "app_icon",
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor
            };
            Color color = notification.SmallIconColor;
            // Packs the colour as ARGB, one byte per channel: opaque red (1, 0, 0, 1) gives
            // 0xFFFF0000, which as an int is negative once alpha is 128 or more.
            int argb = (ToByte(color.a) << 24) | (ToByte(color.r) << 16) | (ToByte(color.g) << 8) | ToByte(color.b);
            // The delay goes in whole milliseconds with the fraction cut off, the flags as 1 or 0,
            // and the icon as its enum name in lower case.
            new AndroidJavaClass(JavaClass).CallStatic("SetNotification", notification.Id, (long)notification.Delay.TotalMilliseconds,
                notification.Title, notification.Message, notification.Ticker, notification.Sound ? 1 : 0, notification.Vibrate ? 1 : 0,
                notification.Light ? 1 : 0, notification.LargeIcon, notification.SmallIcon.ToString().ToLowerInvariant(), argb);
        }

        private static int ToByte(float channel)
        {
            // Out-of-range channels are clamped first; 0.5 gives 127.5, which Math.Round takes to
            // the even 128.
            return (int)Math.Round(Mathf.Clamp01(channel) * 255f);
        }

        public static void CancelAll()
        {
            new AndroidJavaClass(JavaClass).CallStatic("CancelAll");
        }
    }
}
