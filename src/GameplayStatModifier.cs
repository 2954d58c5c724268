using Alvedex;

/// <summary>
/// A change to a stat; a fixed modifier has nothing to compute, the BonusBy kinds recompute theirs.
/// </summary>
public class GameplayStatModifier
{
	public string id;
	protected BigInteger m_modValue;

	public GameplayStatModifier(string id, BigInteger modValue)
	{
		this.id = id;
		m_modValue = modValue;
	}

	protected virtual void CalculateModValue()
	{
	}

	/// <summary>No value counts as 0.</summary>
	public BigInteger GetModValue()
	{
		CalculateModValue();
		return m_modValue ?? new BigInteger();
	}
}
