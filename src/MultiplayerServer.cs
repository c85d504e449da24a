/*
 * On start, installs a connection approval callback that accepts every request immediately. It
 * creates the default player prefab, since a null hash is used, at (200, 1, 330) with identity
 * rotation.
 */
using Unity.Netcode;
using UnityEngine;

public class MultiplayerServer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		NetworkManager.Singleton.ConnectionApprovalCallback = ApprovalCheck;

	}

	private void ApprovalCheck(NetworkManager.ConnectionApprovalRequest request, NetworkManager.ConnectionApprovalResponse response)
	{
		response.Approved = true;
		response.CreatePlayerObject = true;
		response.PlayerPrefabHash = null;
		response.Position = new Vector3(200, 1, 330);
		response.Rotation = Quaternion.identity;
		response.Pending = false;
	}



}
