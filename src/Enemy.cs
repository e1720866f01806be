/*
 * Holds serializable enemy stats, using CoinsCurrrency for the large amounts. Create stores the
 * passed objects by reference, so they stay shared with the caller.
 */
using System;

[Serializable]
public class Enemy
{
    public CoinsCurrrency _health;

    public CoinsCurrrency _attack;

    public CoinsCurrrency _coin;
	
	public CoinsCurrrency _baseCoin;

    public long _spart;


    public Enemy Create(CoinsCurrrency health, CoinsCurrrency attack, CoinsCurrrency coin, CoinsCurrrency baseCoin, long spart = 0)
    {
        return new Enemy
        {
            _health = health,
            _attack = attack,
            _coin = coin,
			_baseCoin = baseCoin,
            _spart = spart
        };
    }
}
