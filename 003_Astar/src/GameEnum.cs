/// <summary>
/// Holds the game's enum types.
/// </summary>
public class GameEnum
{
	/// <summary>
	/// 标签
	/// </summary>
	public enum Label
	{
		Null = 0,
    }
}
