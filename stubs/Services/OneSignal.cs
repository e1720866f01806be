// Stand-in for the OneSignal push-notification SDK, not the real plug-in: the init chain the game
// calls. No notification ever arrives; EndInit prints a line.
using UnityEngine;

public class OSNotificationOpenedResult
{
}

public static class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static UnityBuilder StartInit(string appId, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appId, googleProjectNumber = googleProjectNumber };
    }

    public class UnityBuilder
    {
        public string appID;
        public string googleProjectNumber;
        public NotificationOpened notificationOpenedDelegate;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit()
        {
            Debug.Log("OneSignal: initialised for app " + appID);
        }
    }
}
