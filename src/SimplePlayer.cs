using System;
using UnityEngine;

/// <summary>
/// A bare player, for trying the connection alone.
/// </summary>
public class SimplePlayer : MonoBehaviour
{
	public static event Action<SimplePlayer> PlayerSpawned;

	private void Start()
	{
		PlayerSpawned?.Invoke(this);
	}
}
