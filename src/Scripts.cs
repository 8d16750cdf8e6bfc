/// <summary>
/// The one instance of each script that others reach without a lookup. Each registers itself.
/// </summary>
public static class Scripts
{
	public static AudioManager audioManager;
	public static ChartboostManager chartboost;
	public static InterfaceScript interfaceScript;
	public static LevelScript levelScript;
	public static DebugPanel debugPanel;
}
