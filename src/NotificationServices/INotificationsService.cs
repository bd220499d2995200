namespace peldador.NotificationServices
{
	/// <summary>
	/// Represents a standard to be used in the entire framework to allow communication
	/// with local notification services.
	/// </summary>
	public interface INotificationsService
	{
		/// <summary>
		/// Asks for permissions in order to be able to use local notifications.
		/// </summary>
		void AskForPermissions();

		/// <summary>
		/// Schedules the sent notification to be fired.
		/// </summary>
		/// <param name="localNotification">LocalNotification to be scheduled.</param>
		void ScheduleLocalNotification(LocalNotificationPayload localNotification);

		/// <summary>
		/// Cancels the sent notification to not be fired and removes it from the schedule.
		/// </summary>
		/// <param name="localNotification">LocalNotification to be cancelled.</param>
		void CancelLocalNotification(LocalNotificationPayload localNotification);

		/// <summary>
		/// Clears all scheduled notification of the application.
		/// </summary>
		void ClearLocalNotifications();
		
		/// <summary>
		/// Gets data in a plain C style array, containing all scheduled local
		/// notifications.
		/// </summary>
		LocalNotificationPayload[] ScheduledLocalNotifications { get; }
	}
	
}
