// Stand-in for the phone's local notifications plug-in: it prints what it would schedule.
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationExample
    {
        /// <summary>
        /// There before any scene starts.
        /// </summary>
        public static NotificationExample notify = new NotificationExample();

        public void NotifyDay(int day)
        {
            Debug.Log("Notification scheduled: day " + day);
        }

        public void NotifyNewDay(int day)
        {
            Debug.Log("Notification scheduled: new day " + day + " unlocked");
        }
    }
}
