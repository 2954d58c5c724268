/// <summary>
/// A need: an upgrade bought (type "Upgrade") or an amount of an investment owned (type "Investment").
/// </summary>
public class PrerequisiteConfig
{
	public string type;
	public string name;
	public int amount;
}
