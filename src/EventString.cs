/// <summary>
/// The game's analytics event names.
/// </summary>
public class EventString {
	public const string CompleteMaxLevel = "CompleteMaxLevel";
}
