/*
 * Holds three on/off settings (sound, music, and whether the first story clip shows) and maps them
 * to and from a JSON dictionary. All three start true, and loading keeps the current value for any
 * key that is missing.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class PreferenceStorage : JsonSerializable
	{
		private const string SOUND_KEY = "sound_on";
		private const string MUSIC_KEY = "music_on";
		private const string FIRST_STORY_CLIP_KEY = "first_story_clip";
		
		public bool soundOn = true;
		public bool musicOn = true;
		public bool firstStoryClip = true;
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json[SOUND_KEY] = soundOn; 
			json[MUSIC_KEY] = musicOn; 
			json[FIRST_STORY_CLIP_KEY] = firstStoryClip;
			return json;
		}
		
		public override void FromJsonObject(object obj)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)obj;			
			soundOn = JsonUtils.TryGet<bool>(json, SOUND_KEY, soundOn);
			musicOn = JsonUtils.TryGet<bool>(json, MUSIC_KEY, musicOn);
			firstStoryClip = JsonUtils.TryGet<bool>(json, FIRST_STORY_CLIP_KEY, firstStoryClip);
		}
	}
}
