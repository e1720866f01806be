/*
 * Holds serializable hero stats, with health and attack kept as CoinsCurrrency both in their
 * current form and as base values.
 */
using System;
using UnityEngine;

[Serializable]
public class Member
{
    public int _id;
	
	public string _name;

    public float _level;

    public CoinsCurrrency _health;
    public CoinsCurrrency _baseHealth;

    public CoinsCurrrency _currentHealth;

    public CoinsCurrrency _attack;
    public CoinsCurrrency _baseAttack;

    public int _attackSpeed;

    public int _dodge;

    public CoinsCurrrency lastUpdateCost;

    public string _spritesheet;

    /// <summary>
    /// level comes in as an int and is stored in the float _level. lastUpdateCost starts as an
    /// empty CoinsCurrrency, which reads as zero. The other CoinsCurrrency arguments are kept by
    /// reference.
    /// </summary>
    public Member Create(int id, string name, int level, CoinsCurrrency health, CoinsCurrrency baseHealth, CoinsCurrrency currentHealth, CoinsCurrrency attack, CoinsCurrrency baseAttack, int attackSpeed, string spritesheet, int dodge = 0)
    { 
        return new Member
        {
            _id = id,
            _level = level,
            _health = health,
			_baseHealth = baseHealth,
            _attack = attack,
			_baseAttack = baseAttack,
            _attackSpeed = attackSpeed,
            _name = name,
            _currentHealth = currentHealth,
            _dodge = dodge,
            _spritesheet = spritesheet,
			lastUpdateCost = new CoinsCurrrency()
            
        };
    }
}
