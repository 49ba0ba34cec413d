/*
 * Wraps the Android notifications Java class through AndroidJavaClass. The constructor looks the
 * class up once, and each method forwards to a static Java method on it.
 */
using UnityEngine;


namespace DeltaDNA.Android
{
    public class Utils
    {
        public const string DdnaNotificationsClassName = "com.deltadna.android.sdk.notifications.DDNANotifications";
    }

    internal class AndroidNotificationManager 
    {

        private readonly AndroidJavaClass notificationsClass;

        public AndroidNotificationManager() 
        {
            notificationsClass = new AndroidJavaClass(Utils.DdnaNotificationsClassName);
        }

        public void MarkUnityLoaded()
        {
            notificationsClass.CallStatic("markUnityLoaded");
        }

        public void Register(AndroidJavaObject context, bool secondary)
        {
            // Passes the Android context and the secondary flag straight to the static register
            // method.
            notificationsClass.CallStatic("register", context, secondary);
        }

    }
}
