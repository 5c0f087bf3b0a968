/// <summary>
/// Holds one static game time value that any code can read or set.
/// </summary>
public class GameVariable
{
	public static float GameTime;
}
