/*
 * Holds a touch weapon's damage, its last upgrade cost and two levels.
 */
using System;

[Serializable]
public class TouchWeaponData
{
	public CoinsCurrrency dmg;
	
	public CoinsCurrrency lastUpdateCost;
   
	public int level;
	
	public int secondLevel;
	
	/// <summary>
	/// Defaults to level 1 and secondLevel 0. Both CoinsCurrrency values are kept by reference.
	/// </summary>
	public TouchWeaponData Create(CoinsCurrrency dmg,CoinsCurrrency lastUpdateCost, int level = 1 , int secondLevel = 0)
    { 
        return new TouchWeaponData
        {
            dmg = dmg,
			lastUpdateCost = lastUpdateCost,
			level = level,
			secondLevel = secondLevel
        };
    }
}
