namespace peldador.NotificationServices
{
	/// <summary>
	/// Identifies possible calendars in Native.
	/// </summary>
	public enum CalendarIdentifier
	{
		/// <summary>
		/// Calendars; GregorianCalendar = 0.
		/// </summary>
		GregorianCalendar,
		BuddhistCalendar,
		ChineseCalendar,
		HebrewCalendar,
		IslamicCalendar,
		IslamicCivilCalendar,
		JapaneseCalendar,
		RepublicOfChinaCalendar,
		PersianCalendar,
		IndianCalendar,
		ISO8601Calendar,
	}

	

	/// <summary>
	/// Identifies possible units to be considered in a Native calendar.
	/// </summary>
	public enum CalendarUnit
	{
		/// <summary>
		/// Each unit is its own bit, so units combine with OR: Year | Month = 4 | 8 = 12. The first
		/// bit, 1, is not used.
		/// </summary>
		Era = 1 << 1,
		Year = 1 << 2,
		Month = 1 << 3,
		Day = 1 << 4,
		Hour = 1 << 5,
		Minute = 1 << 6,
		Second = 1 << 7,
		Week = 1 << 8,
		Weekday = 1 << 9,
		WeekdayOrdinal = 1 << 10,
		Quarter = 1 << 11
	}

}
