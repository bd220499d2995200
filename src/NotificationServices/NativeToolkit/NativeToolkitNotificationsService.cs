/*
 * Schedules local notifications through the NativeToolkit plugin by turning the payload's absolute
 * fire date into a whole-minute delay from now. Cancelling and listing scheduled notifications
 * throw NotSupportedException, and AskForPermissions does nothing.
 */
namespace peldador.NotificationServices.NativeToolkit
{
    using System;
    using peldador.Utils;

    public class NativeToolkitNotificationsService : INotificationsService
    {
        private const string DEFAULT_SOULD = "";

        public NativeToolkitNotificationsService()
        {
        }

        public void AskForPermissions()
        {

        }

        public void ScheduleLocalNotification(LocalNotificationPayload localNotification)
        {
            DateTime now = DateTime.Now;
            string sound = string.Empty;

            if (string.IsNullOrEmpty(localNotification.soundName) == false)
            {
                // The sound name is passed without its extension. An empty or missing name leaves
                // the sound empty.
                sound = localNotification.soundName.RemoveExtension();
            }
            
            TimeSpan diff = localNotification.fireDate.Subtract(now);

            // Math.Ceiling rounds the delay up. A fire date 90 seconds away gives 1.5, which
            // becomes 2 minutes. A fire date 30 seconds in the past gives -0.5, which becomes 0.
            global::NativeToolkit.ShowLocalNotification(localNotification.alertTitle, localNotification.alertBody, (int)Math.Ceiling(diff.TotalMinutes), sound, false, localNotification.iconPath, localNotification.largeIconPath);
        }

        public void CancelLocalNotification(LocalNotificationPayload localNotification)
        {
            throw new NotSupportedException();
        }

        public void ClearLocalNotifications()
        {
            global::NativeToolkit.ClearLocalNotifications();
        }

        public LocalNotificationPayload[] ScheduledLocalNotifications
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
