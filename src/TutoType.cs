/*
 * Tutorial kinds using each value from 1 to 17 once, listed out of numeric order.
 */
using UnityEngine;

public enum TutoType
{

	Attack = 6,
	Combine = 5,
	EnemyDead = 8,
	GridShow = 1,
	ItemIgnored = 11,
	MaxLifePotion = 9,
	Overwhelm = 16,
	PeaceTime = 7,
	PickFood = 4,
	PickShield = 3,
	PickWeapon = 2,
	Radar = 10,
	RewindMore = 13,
	SunSets = 14,
	Shop = 15,
	BloodDefense = 12,
	silkbag = 17,
}
