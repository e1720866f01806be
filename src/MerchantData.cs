/*
 * Holds serializable merchant upgrade values (auto tap duration, air strike damage and power bag),
 * each with its level.
 */
using System;

[Serializable]
public class MerchantData
{
    public float autoTapDuration;
    public float autoTapLevel;
    public float airStrikeDmg;
    public float airStrikeLevel;
    public float powerBag;
    public float powerBagLevel;
    
    /// <summary>
    /// The parameters take the three values first and then the three levels, which differs from the
    /// field order.
    /// </summary>
    public MerchantData Create(float autoTap, float airStrike, float power, float autoTapLevel, float airStrikeLevel, float powerLevel)
    { 
        return new MerchantData
        {
            autoTapDuration = autoTap, 
			airStrikeDmg = airStrike, 
			powerBag = power, 
			autoTapLevel = autoTapLevel, 
			airStrikeLevel = airStrikeLevel, 
			powerBagLevel = powerLevel
        };
    }
}
