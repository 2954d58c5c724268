/*
 * Holds one stat at three scopes, game, life and all, plus maxima for the latter two; the
 * constructor zeroes every value and each scope can be reset alone.
 */
using System;
using UnityEngine;
using Alvedex;

[Serializable]
public class SavedStatModel : BaseModel
{
	public BigInteger game;
	public BigInteger life;
	public BigInteger lifeMax;
	public BigInteger all;
	public BigInteger allMax;
	
	public SavedStatModel()
	{
		ResetGameStats();
		ResetLifeStats();
		ResetAllStats();
	}
	
	public void ResetGameStats()
	{
		game = new BigInteger(0);
	}
	
	public void ResetLifeStats()
	{
		life = new BigInteger(0);
		lifeMax = new BigInteger(0);
	}
	
	public void ResetAllStats()
	{
		all = new BigInteger(0);
		allMax = new BigInteger(0);
	}
}
