using System;
using System.Diagnostics.CodeAnalysis;

namespace peldador.MedievalToyWars
{
	public static class TimeSpanExtensions
	{
		private const string TIME_FORMAT = "{0:D2}";
		private const string TIME_SEPARATOR = ":";

		private const int ONE_DAY_IN_HOURS = 24;

		/// <summary>
		/// The string that represents a TimeSpan passes through this method has something like in the following examples:
		/// "XX:XX" for TimeSpans less than one hour;
		/// "XX:XX:XX" for TimeSpans less than one day;
		/// "XX:XX:XX:XX" for TimeSpans equal or higher than a day, when days are included;
		/// where "X" is a digit, zero-padded when needed.
		/// Examples for "includeDays" being false:
		/// - new TimeSpan(1,10,1,30) will be translated into "34:01:30"
		/// - new TimeSpan(0,8,42,30) will be translated into "08:42:30"
		/// Examples for "includeDays" being true:
		/// - new TimeSpan(1,10,1,30) will be translated into "01:10:01:30"
		/// - new TimeSpan(0,8,42,30) will be translated into "08:42:30"
		/// </summary>
		/// <param name="timeSpan">Time span.</param>
		/// <param name="includeDays">If set to <c>true</c>, will display days with "XX" format, if more than one day.</param>
		[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
		public static string ToGameStringFormat(this TimeSpan timeSpan, bool includeDays)
		{
			string stringTime = string.Format(TIME_FORMAT, timeSpan.Seconds);
			
			// Minutes and seconds are always shown, so 45 seconds prints "00:45".
			stringTime = string.Format(TIME_FORMAT, timeSpan.Minutes) + TIME_SEPARATOR + stringTime;
			
			if (timeSpan.TotalHours >= 1)
			{
				int hours = timeSpan.Hours;
				
				// Without the day field, whole days fold into hours, e.g. 1 day 10 hours gives 34.
				if(timeSpan.TotalDays >= 1 && !includeDays)
					hours += ONE_DAY_IN_HOURS * timeSpan.Days;
				
				stringTime = string.Format(TIME_FORMAT, hours) + TIME_SEPARATOR + stringTime;
			}
			
			// Days are only prefixed when at least one whole day exists, so shorter spans keep the
			// shorter format even with includeDays set.
			if (timeSpan.TotalDays >= 1 && includeDays)
				stringTime = string.Format(TIME_FORMAT, timeSpan.Days) + TIME_SEPARATOR + stringTime;
			
			return stringTime;
			
		}
		
		///<summary>
		///For example, for a TimeSpan that does not hold any Day as property, and it holds 24 Hours as property, 
		///this method will return a string with the value of 24.
		///</summary>
		///<returns>Returns a string with the hours of a specific TimeSpan, including days as hours.</returns>
		public static string ToGameHoursStringFormat(this TimeSpan timeSpan)
		{
			// Hours holds 0 to 23 only; days are added back below, so 1 day 2 hours gives "26".
			// Minutes are dropped, not rounded.
			var hours = timeSpan.Hours;
			if (timeSpan.TotalDays >= 1)
			{
				hours += timeSpan.Days * ONE_DAY_IN_HOURS;
			}
			return hours.ToString();
		}
	}
}
