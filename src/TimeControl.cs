/// <summary>
/// Holds the battle's hit-stop delay, in seconds; 0 clears it.
/// </summary>
public class TimeControl {
	static float delay = 0;

	public static void SetDelay(float seconds){
		delay = seconds;
	}
}
