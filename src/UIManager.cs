/// <summary>
/// Shared names of the current main screen and popup, null until assigned.
/// </summary>
public static class UIManager
{
	public static string screenMainName;
	public static string screenPopupName;
}
