/*
 * Base for living things: damage lowers health from 100, at zero or below Died marks the entity
 * dead, and any later damage is then ignored.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
	public float health = 100;
	public bool died;
	public Hand Hand { get; private set; }

	public virtual void Awake()
	{
		Hand = GetComponentInChildren<Hand>();
	}

	public virtual void Update()
	{
	}

	public virtual void Died()
	{
		died = true;
	}

	public virtual void Damaged(float damage, Entity entity = null)
	{
		if (died)
			return;
		health -= damage;
		if (health <= 0)
			Died();
	}
}
