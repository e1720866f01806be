/*
 * Holds five serializable lists of reward ids that have already been granted. They are grouped by
 * stage, decepticon, unlocked artifact, artifact level and gem spending.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AchievementData
{
    public List<int> rewaredStage;
    public List<int> rewaredDecepticon;
    public List<int> rewaredUnlockArtifact;
    public List<int> rewaredArtifactLevel;
    public List<int> rewaredSpendGem;

    /// <summary>
    /// Create can be called on any instance and returns a new object. Its fields refer to the
    /// passed lists themselves, so later changes to those lists show through.
    /// </summary>
    public AchievementData Create(List<int> stage, List<int> decep, List<int> unlockArtifact, List<int> artifactLevel, List<int> gemSpend)
    {
        return new AchievementData
        {
            rewaredStage = stage,
            rewaredDecepticon = decep,
            rewaredUnlockArtifact = unlockArtifact,
            rewaredArtifactLevel = artifactLevel,
            rewaredSpendGem = gemSpend
        };
    }
}
