/*
 * A serializable record of one map item: its id, world position and whether it is active.
 */
using System;
using UnityEngine;

[Serializable]
public class MapItem
{
    public int _id;

    public Vector3 _position;

    public bool _active;

    public MapItem Create(int id, Vector3 pos, bool active)
    {
        return new MapItem
        {
            _id = id,
            _position = pos,
            _active = active
        };
    }
}
