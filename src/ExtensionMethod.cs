using System;

/// <summary>
/// Extension method.
/// 
/// </summary>
public static class ExtensionMethod
{
	/// <summary>
	/// Convert Unix Timestamp to DateTime
	/// </summary>
	/// <returns>The unix.</returns>
	/// <param name="value">Value.</param>
	public static DateTime ToLocalTimeFromUnix (this Int64 value)
	{
		// get the date 1/1/1970. From the web, the epoch is 1/1/1970
		DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1, 0, 0, 0, 0));

		//convert the long type time to milliseconds and Convert to TimeSpan 
		TimeSpan timeSpan = new TimeSpan (value * TimeSpan.TicksPerMillisecond);

		//add the time span to the epoch
		return epoch.Add (timeSpan);
	}

	/// <summary>
	/// Convert DateTime to Unix Timestamp in milliseconds
	/// </summary>
	/// <returns>The local time span from date time.</returns>
	/// <param name="dateTime">Date time.</param>
	public static Int64 ToLocalTimeSpanFromDateTime (this DateTime dateTime)
	{  
		DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1, 0, 0, 0));
		TimeSpan timeSpan = dateTime - epoch;
		Int64 milliseconds = (Int64)timeSpan.TotalMilliseconds;
		return milliseconds;
	}

}
