// The race the player chose, set by the menu scenes before the race screen loads.
public static class GameConstantLocal
{
	public static bool bossMiss;
	public static int bossNumber;
	public static int missionNumber;
	public static int trackNo;
}
