/// <summary>
/// Holds the string keys for the parameter tables passed between panels. ViewManager.BuildParams
/// writes values under these keys and GetPanelMeta reads them back. A panel that opens another and
/// the panel it opens must use the same constant, so changing a value here changes both sides
/// together.
/// </summary>
public class ParamConstants
{
	public const string PlayMode = "play_mode";
	public const string Result = "result";
	public const string LevelId = "level_id";
	public const string Score = "score";
	public const string RedCount = "red_count";
	public const string VioletCount = "violet_count";
	public const string BlueCount = "blue_count";
	public const string GreenCount = "green_count";
	public const string YellowCount = "yellow_count";
	public const string ColorTargetComplete = "color_target_complete";
	public const string ExtraTargetComplete = "extra_target_complete";
	public const string TargetStar = "target_star";
	public const string StarCount = "star_count";
	public const string ExtraTargetDic = "extra_target_dic";
	public const string DelayTime = "delay_time";
	public const string ContinueLogin = "continue_login";
	public const string ContinueDays = "continue_days";
	public const string Controller = "controller";
	public const string PropItem = "prop_item";
	public const string FirstPlay = "first_play";
}
