/*
 * Describes one quest: its title, the stage it requires, its icon, a type key and a reward.
 */
using System;
using UnityEngine;
using Combo;

[Serializable]
public class QuestItem
{
    public string title;

    public int stageRequired;

    public string icon;

    public string typeKey;

    public int reward;

    public IQuest questType;

    /// <summary>
    /// questType is not set here and keeps its default value.
    /// </summary>
    public QuestItem Create(string tit , int stage , string icon , string type, int reward = 0)
    {
        return new QuestItem
        {
            title = tit,
            stageRequired = stage,
            icon = icon,
            typeKey = type,
            reward = reward
        };
    }
}
