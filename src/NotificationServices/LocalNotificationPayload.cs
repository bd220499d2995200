using System;
using System.Collections;

namespace peldador.NotificationServices
{
	/// <summary>
	/// A local notification: what it shows, when it fires and the data it carries back.
	/// </summary>
	public class LocalNotificationPayload
	{
		public string alertTitle;
		public string alertBody;
		/// <summary>
		/// Empty or null plays the default sound.
		/// </summary>
		public string soundName;
		public string iconPath;
		public string largeIconPath;
		/// <summary>
		/// Local time.
		/// </summary>
		public DateTime fireDate;
		public Hashtable userInfo;
	}
}
