/*
 * Stores the login streak length and the day number of the last login, the two values the
 * daily-reward check compares and updates. Reading keeps the current value for any missing key.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class DailyRewardStorage : JsonSerializable
	{
		private const string CONTINUOUSLY_DAY_KEY = "continuously_day";
		private const string LAST_LOGIN_DAY_KEY = "last_login_day";
		
		public int continuouslyDay;
		public int lastLoginDay;
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json[CONTINUOUSLY_DAY_KEY] = continuouslyDay;
			json[LAST_LOGIN_DAY_KEY] = lastLoginDay;
			return json;
		}
			
		public override void FromJsonObject(object obj)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)obj;			
			continuouslyDay = JsonUtils.TryGet<int>(json, CONTINUOUSLY_DAY_KEY, continuouslyDay);
			lastLoginDay = JsonUtils.TryGet<int>(json, LAST_LOGIN_DAY_KEY, lastLoginDay);
		}
	}
}
