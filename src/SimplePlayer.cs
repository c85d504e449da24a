/*
 * A bare player whose Start only raises PlayerSpawned.
 */
using System;
using UnityEngine;

public class SimplePlayer : MonoBehaviour
{
	public static event Action<SimplePlayer> PlayerSpawned;

	private void Start()
	{
		PlayerSpawned?.Invoke(this);
	}
}
