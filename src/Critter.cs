/*
 * Holds serializable stats for one critter, with a Create helper that fills every field at once.
 */
using System;

[Serializable]
public class Critter
{
    public int _id;

    public int _level;

    public int _health;

    public int _currentHealth;

    public int _attack;

    public int _gold;

    public int _cost;

    public float _dropRate;

    public string _name;

    public string _spritesheet;

    protected string _resourceFolder = "Critter/";

    /// <summary>
    /// The spritesheet gets the _resourceFolder of the instance that Create is called on, not that
    /// of the new object, so "x" becomes "Critter/x" unless that instance changed its folder.
    /// </summary>
    public Critter Create(int health, int currentHealth, int attack, string name, string spritesheet, int gold, float dropRate, int cost, int id = 0, int level = 0)
    {
        return new Critter
        {
            _id = id,
            _level = level,
            _health = health,
            _attack = attack,
            _name = name,
            _currentHealth = currentHealth,
            _gold = gold,
            _dropRate = dropRate,
            _cost = cost,
            _spritesheet = _resourceFolder + spritesheet
        };
    }
}
