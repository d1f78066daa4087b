/*
 * Inspector-editable data for bullets and enemies; the pattern enum names must match the action_
 * methods that element_bullet and element_enemy invoke by name.
 */
using UnityEngine;

[System.Serializable]
public struct BulletData{
	public BulletPattern Pattern;
	public int Damage;
	public float moveSpeed;
	public Material mat;
	public Vector3 Size;
	public LayerMask layer;
}

[System.Serializable]
public struct EnemyData{
	public EnemyPattern Pattern;
	public int MaxHp;
	public int Point;
	public int CollideDamage;
	public float moveSpeed;
	public BulletData customBullet;
	public Material mat;
	public Vector2 size;
	public Frequency frequency;
}

[System.Serializable]
public struct Frequency{
	/// <summary>
	/// Seconds range for enemy shot intervals; Shield enemies use it as a speed range.
	/// </summary>
	public float min;
	public float max;
}

public enum EnemyPattern{
	RunAndGun, Rush, OneBursts, Shield, Heal
}

public enum BulletPattern{
	Straight, Guided
}
