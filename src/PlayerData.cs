/*
 * Holds serializable player progress: lists of unlocked ids and rewarded quests, mythic stones and
 * their slots, the level, and global and artifact values.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
    public List<int> unlockFunction;
    public List<int> unlockHeroes;
    public List<int> rewardedQuest;

    public List<MythicStone> mythicStones;
    public int mythicSlots;

    public int level;

    public int globalAttack;

    public int globalHealth;

    public int globalGold;

    public int artifactAttLevel;

    public int artifactHpLevel;

    public int artifactGoldLevel;

    /// <summary>
    /// Only six fields are set here; the global and artifact values stay 0 in the returned object.
    /// </summary>
    public PlayerData Create(List<int> function, List<int> heroes, List<int> reward, int level, List<MythicStone> mythicStones, int mythicSlots)
    {
        return new PlayerData
        {
            unlockFunction = function,
            unlockHeroes = heroes,
            rewardedQuest = reward,
            level = level,
            mythicStones = mythicStones,
            mythicSlots = mythicSlots
        };
    }
}
