/*
 * Singleton holding the text hologram and hit text templates.
 */
using UnityEngine;

public class PrefabHolder : MonoBehaviour
{
	public static PrefabHolder Instance;
	public TextHologram textHologramPrefab;
	public HitText hitText;

	private void Awake()
	{
		Instance = this;
	}
}
