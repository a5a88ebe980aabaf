// The player's settings.
public class SettingData
{
	public static SettingData Instance = new SettingData();

	// "oneSide" (both steering buttons on one side) or "bothSide".
	public string controlType = "oneSide";
}
