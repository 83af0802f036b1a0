// Stand-in for the Android Native plug-in's AN_NotificationProxy, plain: no device. Scheduled local
// notifications are recorded in Scheduled for the host; hiding them all, or EngineHost.Reset, clears it.
using System.Collections.Generic;
using UnityEngine;

public static class AN_NotificationProxy
{
    public sealed class Notification
    {
        public string title;
        public string message;
        public int seconds;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    static AN_NotificationProxy() { EngineHost.Resetting += Scheduled.Clear; }

    public static void ScheduleLocalNotification(string title, string message, int seconds)
    {
        Scheduled.Add(new Notification { title = title, message = message, seconds = seconds });
    }

    public static void HideAllNotifications() { Scheduled.Clear(); }
}
