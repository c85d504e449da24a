using UnityEngine;

/// <summary>
/// Hits the nearest living entity within HitRadius of its holder: 20 damage, every 1 s at most.
/// </summary>
public class Stick : Item, IWeapon
{
	public float HitRadius = 2;
	float nextAttack;

	protected override void Awake()
	{
		base.Awake();
		onUse += () => Attack(TransformUtilities.Nearest<Entity>(holder.transform.position, HitRadius, e => e != holder && !e.died));
	}

	public void Attack(Entity entity)
	{
		if (!entity || Time.time < nextAttack)
			return;
		nextAttack = Time.time + 1;
		entity.Damaged(20, holder);
	}
}
