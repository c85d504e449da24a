using UnityEngine;

/// <summary>
/// Shoots the nearest living entity within 15 of its holder: 10 damage, every 0.5 s at most.
/// </summary>
public class Gun : Item, IWeapon
{
	float nextAttack;

	protected override void Awake()
	{
		base.Awake();
		onUse += () => Attack(TransformUtilities.Nearest<Entity>(holder.transform.position, 15, e => e != holder && !e.died));
	}

	public void Attack(Entity entity)
	{
		if (!entity || Time.time < nextAttack)
			return;
		nextAttack = Time.time + 0.5f;
		entity.Damaged(10, holder);
	}
}
