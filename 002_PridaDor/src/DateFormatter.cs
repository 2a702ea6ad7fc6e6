using System;

internal static class DateFormatter
{
	public static string ConvertUtcToLocal(DateTime utc)
	{
		return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime().ToString("d");
	}
}
