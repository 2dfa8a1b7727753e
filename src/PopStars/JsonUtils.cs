using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmera.PopStars
{
	public static class JsonUtils
	{
		public static T TryGet<T>(Dictionary<string, object> json, string key)
		{
			return TryGet<T>(json, key, default(T));
		}

		/// <summary>
		/// The value under key as T, or defaultValue when the key is missing or null. A number is
		/// converted to the numeric type asked for, since the parser gives int, long or double
		/// whatever the saved field was.
		/// </summary>
		public static T TryGet<T>(Dictionary<string, object> json, string key, T defaultValue)
		{
			object value;
			if (!json.TryGetValue(key, out value) || value == null)
			{
				return defaultValue;
			}
			if (value is T)
			{
				return (T)value;
			}
			if (value is int || value is long || value is double)
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			return defaultValue;
		}
	}
}
