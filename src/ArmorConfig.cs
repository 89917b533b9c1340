/*
 * Holds one armor level's hit points, dollar repair cost and gold upgrade cost as public fields.
 */
using UnityEngine;

public class ArmorConfig {
	public int level;
	public int hp;
	public long repairDollar;
	public long upgradeGold;

	public ArmorConfig(int level, int hp, long repairDollar, long upgradeGold)
	{
		this.level = level;
		this.hp = hp;
		this.repairDollar = repairDollar;
		this.upgradeGold = upgradeGold;
	}
}
