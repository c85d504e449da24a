/*
 * Main menu that starts Netcode as host or client. The IP and port fields are mirrored into
 * strings on every edit, and once in Awake so preset text counts. Host and Connect copy those
 * strings into the UNetTransport found on the NetworkManager. When any Player or SimplePlayer
 * spawns, the menu's parent object is destroyed; OnDestroy unsubscribes both events.
 */
using System;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UNET;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCanvas : MonoBehaviour
{
	[SerializeField] TMP_InputField IPfield, portField;
	[SerializeField] Button connectButton, hostButton, quitButton;

	string ip;	string port;

	UNetTransport transport;



	private void Awake()
	{
		IPfield.onValueChanged.AddListener(ChangeIP);
		portField.onValueChanged.AddListener(ChangePort);
		connectButton.onClick.AddListener(Connect);
		hostButton.onClick.AddListener(Host);
		quitButton.onClick.AddListener(Quit);

		ChangeIP(IPfield.text);
		ChangePort(portField.text);

		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		Player.PlayerSpawned += Spawned;
		SimplePlayer.PlayerSpawned += SimpleSpawned;
	}

	private void OnDestroy()
	{
		Player.PlayerSpawned -= Spawned;
		SimplePlayer.PlayerSpawned -= SimpleSpawned;
	}

	private void SimpleSpawned(SimplePlayer player)
	{
		Destroy(transform.parent.gameObject);
	}

	private void Spawned(Player player)
	{
		Destroy(transform.parent.gameObject);
	}

	private void Host()
	{
		NetworkManager networkManager = NetworkManager.Singleton;

		if (!transport) transport = networkManager.GetComponent<UNetTransport>();
		transport.ConnectAddress = ip;
		// int.Parse throws on empty or non-numeric text, for example "" gives a FormatException,
		// so the host is not started.
		transport.ServerListenPort = int.Parse(port);
		// A running client is shut down first so StartHost can begin from a stopped manager.
		if(networkManager.IsClient)
			networkManager.Shutdown();
		networkManager.StartHost();
	}

	private void Connect()
	{
		NetworkManager networkManager = NetworkManager.Singleton;

		if (!transport) transport = networkManager.GetComponent<UNetTransport>();
		transport.ConnectAddress = ip;
		transport.ConnectPort = int.Parse(port);
		// Disabling the button blocks repeat clicks from starting a second client.
		connectButton.interactable = false;
		networkManager.StartClient();
	}

	private void ChangeIP(string ip)
	{
		// The address is stored lower-cased.
		this.ip = ip.ToLower();
	}

	private void ChangePort(string port)
	{
		this.port = port;
	}
	private void Quit()
	{
		Application.Quit();
	}
}
