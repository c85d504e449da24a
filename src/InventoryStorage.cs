/*
 * Singleton home for collected items; it deactivates its own object on Awake.
 */
using UnityEngine;

public class InventoryStorage : MonoBehaviour
{
	public static InventoryStorage Instance;

	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
}
