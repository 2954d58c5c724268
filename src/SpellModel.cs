/// <summary>
/// Saved cast and charge-start times of one spell.
/// </summary>
public class SpellModel : BaseModel
{
	public int castTime = 0;
	public int startChargeTime = 0;
}
