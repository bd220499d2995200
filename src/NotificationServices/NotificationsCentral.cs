namespace peldador.NotificationServices
{
	/// <summary>
	/// Entry point of the game for local notifications. It forwards to the service of the platform
	/// given at start; with none given it does nothing.
	/// </summary>
	public static class NotificationsCentral
	{
		private static INotificationsService sService;

		public static void Initialize(INotificationsService service)
		{
			sService = service;
		}

		public static void AskForPermissions()
		{
			if (sService != null)
			{
				sService.AskForPermissions();
			}
		}

		public static void ScheduleLocalNotification(LocalNotificationPayload localNotification)
		{
			if (sService != null)
			{
				sService.ScheduleLocalNotification(localNotification);
			}
		}
	}
}
