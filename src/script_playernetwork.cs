/*
 * Networked player that records its local-player, server and host flags into public fields at
 * Start and moves itself to spawnPos.
 */
using Unity.Netcode;
using UnityEngine;

public class script_playernetwork : NetworkBehaviour
{

	public Vector3 spawnPos;
	public bool iLP;
	public bool iS;
	public bool iH;



	private void Start()
	{
		iLP = IsLocalPlayer;
		iS = IsServer;
		iH = IsHost;

		transform.position = spawnPos;
	}

	private void Update()
	{
	}
}
