/*
 * Describes one mythic stone: its index and four percentage bonuses for hero damage, hero health,
 * artifact damage and gold.
 */
using UnityEngine;
using System;

[Serializable]
public class MythicStone {

    public int index;
    public float heroDmg;

    public float heroHp;

    public float artifactDmg;

    public float goldBonus;

    public MythicStone Create(int index , float heroDmg = 0, float heroHp = 0 , float artifactDmg = 0 , float goldBonus = 0)
    {
        return new MythicStone
        {
            index = index,
            heroDmg = heroDmg,
            heroHp = heroHp,
            artifactDmg = artifactDmg,
            goldBonus = goldBonus,
        };
    }

    /// <summary>
    /// The int form of Random.Range excludes its upper bound, so rd is 0 to 3. Each of the four
    /// bonuses has an equal chance to gain percent, and the chosen one is logged.
    /// </summary>
    public void RandomAtribute(int percent)
    {
        int rd = UnityEngine.Random.Range(0, 4);
        switch (rd)
        {
            case 0:
                heroDmg += percent;
                Debug.Log("hero dmg: " + percent);
                break;
            case 1:
                heroHp += percent;
                Debug.Log("heroHp: " + percent);
                break;
            case 2:
                artifactDmg += percent;
                Debug.Log("artifactDmg: " + percent);
                break;
            case 3:
                goldBonus += percent;
                Debug.Log("goldBonus: " + percent);
                break;
        }
    }
}
