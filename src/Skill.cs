/*
 * Describes one skill: its name, current and maximum points, a description and an icon.
 */
using System;
using UnityEngine;

[Serializable]
public class Skill
{
    public string name;
    public int maxPoint;
    public int currentPoint;
    public string description;

    public string icon;

    /// <summary>
    /// description is null when it is omitted, and the icon comes from the parameter ion.
    /// </summary>
    public Skill Create(int curPoint, int max, string name, string ion, string des = null)
    {
        return new Skill
        {
            currentPoint = curPoint,
            maxPoint = max,
            name = name,
            icon = ion,
            description = des
        };
    }
}
