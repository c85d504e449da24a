/*
 * Enemy entity driven by a small state machine. When idle it walks to a random nearby point,
 * leaves Walking once the agent's path status is PathComplete, and re-runs Attack every frame
 * while Attacking with a live target. Taking damage switches the target to the attacker. Attack
 * looks the weapon up once from weaponHolder's first child, then closes distance with the
 * NavMeshAgent until in range, aims guns ahead of the target and attacks.
 */
using UnityEngine;
using UnityEngine.AI;

public class NPC : Entity
{
	NPCAction currentAction;
	Entity focusedEntity;
	NavMeshAgent agent;
	Rigidbody rb;
	[SerializeField] Transform weaponHolder;
	bool lookedForWeapon;
	IWeapon weapon;
	float range = 5;
	public override void Awake()
	{
		base.Awake();
		agent = GetComponent<NavMeshAgent>();
		rb = GetComponent<Rigidbody>();
	}

	public override void Update()
	{
		base.Update();
		if (died)
			return;
		if(currentAction == NPCAction.None)
		{
			Walk();
			return;
		}
		if(currentAction == NPCAction.Walking)
		{
			if(agent.pathStatus == NavMeshPathStatus.PathComplete)
				currentAction = NPCAction.None;
		}else if(currentAction == NPCAction.Attacking && focusedEntity)
		{
			Attack(focusedEntity);
		}
	}
	public override void Died()
	{
		base.Died();
		agent.enabled = false;
		rb.isKinematic = false;
		// The agent is disabled and the body made dynamic first so the explosion, pushing from 1
		// unit below with force 100 and radius 10, can throw the corpse.
		rb.AddExplosionForce(100, transform.position + new Vector3(0, -1, 0), 10);
		Hand.Drop();
	}
	public override void Damaged(float damage, Entity entity)
	{
		// Any damage retargets the NPC onto whoever dealt it, unless the damage killed it.
		base.Damaged(damage);
		if (!died)
			Attack(entity);
	}

	void Attack(Entity entity)
	{
		var wep = weapon as Item;
		// With the target dead, the NPC clears its focus and goes idle, and parents its weapon
		// back under weaponHolder without the throw impulse.
		if (entity.died)
		{
			focusedEntity = null;
			currentAction = NPCAction.None;
			if (wep)
			{
				wep.Drop(weaponHolder);
			}
			return;
		}
		// After a failed weapon lookup the NPC stops pursuing anyone.
		if (weapon == null && lookedForWeapon)
			return;
		focusedEntity = entity;
		currentAction = NPCAction.Attacking;
		if (weapon == null)
		{
			lookedForWeapon = true;
			if (weaponHolder.childCount <= 0)
				return;
			weapon = weaponHolder.GetChild(0)?.GetComponent<IWeapon>();
		}
		// Engage range: 2 by default, 15 for guns, or the stick's own HitRadius.
		float radius = 2;
		if (weapon is Gun)
		{
			radius = 15;
		}
		else if (weapon is Stick stick)
		{
			radius = stick.HitRadius;
		}
		if (Vector3.Distance(transform.position, focusedEntity.transform.position) > radius)
		{
			agent.SetDestination(focusedEntity.transform.position);
			return;
		}
		else
		{
			agent.ResetPath();
		}
		if (weapon is Gun)
		{
			Vector3 pos = new Vector3(entity.transform.position.x, transform.position.y, entity.transform.position.z);
			Vector3 velocity = entity.GetComponent<Rigidbody>().velocity;
			float dist = Vector3.Distance(transform.position, entity.transform.position);
			// Aims at the target's horizontal position led by its velocity times distance; a
			// target 10 units away moving at (3,0,0) is aimed 30 units ahead on x.
			transform.LookAt(pos + Vector3.Scale(velocity, new Vector3(1, 0, 1)) * dist);
		}
		// Re-grabs the weapon every attack.
		if (wep != null)
			wep.PickUp(this);
		weapon.Attack(entity);
	}

	void Walk()
	{
		if (!agent.isOnNavMesh)
			return;
		currentAction = NPCAction.Walking;
		// With range 5, each horizontal offset falls between -5 and 5.
		agent.SetDestination(transform.position + new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range)));
	}
}
