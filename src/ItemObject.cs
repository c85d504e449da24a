/*
 * Data asset giving an item its display name and hologram description.
 */
using UnityEngine;
[CreateAssetMenu]
public class ItemObject : ScriptableObject
{
	public string Name, Description;
}
