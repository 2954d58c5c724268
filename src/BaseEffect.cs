/// <summary>
/// An applied effect: the modifier it put on its stat, where it came from and how long it lasts.
/// </summary>
public class BaseEffect
{
	public string effectType;
	public string source;
	public int duration;
	public GameplayStat stat;
	public GameplayStatModifier modifier;
}
