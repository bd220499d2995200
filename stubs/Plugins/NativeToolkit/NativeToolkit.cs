// Stand-in for the NativeToolkit Unity plugin (native local notifications), behind
// peldador.NotificationServices.NativeToolkit.NativeToolkitNotificationsService.
// It shows nothing; it records what is scheduled until the notifications are cleared.
using System.Collections.Generic;

public static class NativeToolkit
{
	/// <summary>
	/// A notification as it was handed to ShowLocalNotification.
	/// </summary>
	public class LocalNotification
	{
		public string Title;
		public string Message;
		public int DelayInMinutes;
		public string Sound;
		public bool Vibrate;
		public string SmallIcon;
		public string LargeIcon;
	}

	/// <summary>
	/// The notifications scheduled since the last ClearLocalNotifications, in order.
	/// </summary>
	public static readonly List<LocalNotification> ScheduledNotifications = new List<LocalNotification>();

	public static void ShowLocalNotification(string title, string message, int delayInMinutes, string sound, bool vibrate, string smallIcon, string largeIcon)
	{
		ScheduledNotifications.Add(new LocalNotification
		{
			Title = title,
			Message = message,
			DelayInMinutes = delayInMinutes,
			Sound = sound,
			Vibrate = vibrate,
			SmallIcon = smallIcon,
			LargeIcon = largeIcon
		});
	}

	public static void ClearLocalNotifications()
	{
		ScheduledNotifications.Clear();
	}
}
