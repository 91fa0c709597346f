// Stands in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications):
// NotificationParams and NotificationManager. Pending notifications are kept by id (a send
// replaces the same id) and printed. NotificationIcon is the game's own enum in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static Dictionary<int, NotificationParams> pending = new Dictionary<int, NotificationParams>();

        public static int SendCustom(NotificationParams notificationParams)
        {
            pending[notificationParams.Id] = notificationParams;
            Debug.Log("[Notifications] #" + notificationParams.Id + " in " + notificationParams.Delay + ": "
                + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            pending.Remove(id);
            Debug.Log("[Notifications] cancel #" + id);
        }
    }
}
