/*
 * Marks an entity's holding point; Drop releases the first Item found on it or below it.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
	public void Drop()
	{
		GetComponentInChildren<Item>()?.Drop();
	}
}
