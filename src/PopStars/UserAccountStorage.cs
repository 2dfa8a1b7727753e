/*
 * Holds the player's account record: numeric user id, user name, email, password, Facebook id and
 * a registered flag. It converts the record to a string-keyed dictionary for JSON and fills it
 * back from one, with the same six keys in both directions. The user id starts at -1 and the
 * registered flag at false until they are set or loaded.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class UserAccountStorage : JsonSerializable
	{
		private const string USER_ID_KEY = "user_id";
		private const string USER_NAME_KEY = "user_name";
		private const string FACEBOOK_ID_KEY = "facebook_id";
		private const string EMAIL_KEY = "email";
		private const string PASSWORD_KEY = "password";
		private const string REGISTER_KEY = "is_register";
		
		private int userId = -1;
		private string userName;
		private string faceBookId;
		private string email;
		private string password;
		private bool isRegister = false;
		
		public UserAccountStorage(){}
		
		public int UserId { get {return userId;} set{userId = value;} }
		public string UserName { get {return userName;} set{userName = value;} }
		public string FacebookId { get {return faceBookId;} set{faceBookId = value;} }
		public string Email { get {return email;} set{email = value;} }
		public string Password { get {return password;} set{password = value;} }
		public bool IsRegister { get {return isRegister;} set{isRegister = value;} }
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json[USER_ID_KEY] = userId;
			json[USER_NAME_KEY] = userName;
			json[EMAIL_KEY] = email;
			json[PASSWORD_KEY] = password;
			json[FACEBOOK_ID_KEY] = faceBookId;
			json[REGISTER_KEY] = isRegister;
			return json;
		}
		
		public override void FromJsonObject(object obj)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)obj;
			// TryGet is called with no fallback, so unlike the preference and reward storages, a
			// missing key does not keep the current field value.
			userId = JsonUtils.TryGet<int>(json, USER_ID_KEY);
			userName = JsonUtils.TryGet<string>(json, USER_NAME_KEY);
			email = JsonUtils.TryGet<string>(json, EMAIL_KEY);
			password = JsonUtils.TryGet<string>(json, PASSWORD_KEY);
			faceBookId = JsonUtils.TryGet<string>(json, FACEBOOK_ID_KEY);
			isRegister = JsonUtils.TryGet<bool>(json, REGISTER_KEY);
		}
	}
}
