// Does Unity's part: the build's two scenes, the frame loop and typed commands.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UNET;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Unscaled time set by wait; Main runs no typed line before it.
	/// </summary>
	static float until;

	/// <summary>
	/// Each pass runs one frame, then runs every line already read while no wait is pending, then
	/// sleeps 20 ms; unscaled time gains 0.02 a frame, so wait 5 holds later lines for 250 frames.
	/// </summary>
	public static void Main(string[] args)
	{
		Load(args.Contains("simple"));
		var next = Task.Run(Console.ReadLine);
		while (!Application.quit)
		{
			Engine.Frame();
			while (Time.unscaledTime >= until && next.IsCompleted)
			{
				var line = next.Result;
				// Null means input has ended, which ends the program even without quit.
				if (line == null)
					return;
				next = Task.Run(Console.ReadLine);
				// Try prints any exception, such as one from a missing object name or a bad wait
				// number, and the loop goes on.
				Engine.Try(() => Command(line));
			}
			Thread.Sleep(20);
		}
	}

	// Boot loads Game on frame 1; Game's scripts start on frame 2.
	public static void Load(bool simple)
	{
		SceneManager.scenes = [() => Add<LoadGameTest>("Boot").Set("number", 1), () => Game(simple)];
		SceneManager.LoadScene(0);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Command(string line)
	{
		// The first word picks the action and the trimmed rest is its argument: port 7780 gives
		// port and 7780.
		var word = line.Split(' ')[0];
		var text = line[word.Length..].Trim();
		// The first object of that name, active or not, or null; Game names the fields and buttons
		// after the command words.
		var named = Engine.objects.FirstOrDefault(g => g.name == word)?.transform;
		if (word is "ip" or "port")
			named.GetComponent<TMP_InputField>().text = text;
		else if (word is "host" or "connect" or "quit")
			named.GetComponent<Button>().Click();
		else if (word == "press")
			Player.Instance.Input.actions[text].Press();
		else if (word == "wait")
			until = Time.unscaledTime + float.Parse(text);
		else if (word == "show")
		{
			// For the object named by the argument, it also lists each component's fields,
			// inherited ones included.
			Console.WriteLine($"time scale {Time.timeScale}, cursor visible {Cursor.visible} {Cursor.lockState}, paused {PauseHandler.Paused}");
			foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
				Console.WriteLine($"{g.name} {g.transform.position} in {g.transform.parent?.name ?? "scene"}" + string.Concat(g.name != text ? [] : g.components
					.Select(c => $"\n  {c.GetType().Name}:" + string.Concat(Engine.Fields(c.GetType()).Select(f => $" {f.Name}={f.GetValue(c)}")))));
		}
	}

	/// <summary>
	/// localPosition is set after parenting, so the position is taken relative to the parent.
	/// </summary>
	static Transform New(string name, Component parent = null, Vector3 position = default)
	{
		var transform = new GameObject(name).transform;
		transform.SetParent(parent?.transform);
		transform.localPosition = position;
		return transform;
	}

	static T Add<T>(string name, Component parent = null, Vector3 position = default) where T : Component, new() => New(name, parent, position).gameObject.AddComponent<T>();

	/// <summary>
	/// Set writes private fields by name and throws if one is missing.
	/// </summary>
	static Item Item(Item item, string description, bool grab)
	{
		item.gameObject.AddComponent<Collider>();
		return item.Set("item", new ItemObject { Name = item.name, Description = description }).Set("shouldGrab", grab);
	}

	static void Game(bool simple)
	{
		var prefabs = Add<PrefabHolder>("PrefabHolder");
		var hidden = New("Prefabs");
		// Objects under this inactive root run no scripts; they are templates, and Instantiate
		// activates each copy.
		hidden.gameObject.SetActive(false);
		var player = Add<Player>("Player", hidden);
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<PlayerInput>().actions = new() { ["click"] = new(), ["pickup"] = new(), ["pause"] = new(), ["camera"] = new() };
		player.gameObject.AddComponent<script_playernetwork>().spawnPos = new Vector3(200, 1, 330);
		Add<Hand>("Hand", player);
		// Because it sits under the inactive prefab, only a spawned copy of this camera can be
		// Camera.main.
		Add<Camera>("Camera", player, new(0, 1.7f, 0));
		var menu = Add<Canvas>("InteractableMenu", player);
		menu.enabled = false;
		menu.gameObject.AddComponent<InteractableMenu>();
		player.Set("interactableMenu", menu);
		New("Page 1", menu);
		New("Page 2", menu);
		var hologram = prefabs.textHologramPrefab = Add<TextHologram>("TextHologram", hidden);
		hologram.gameObject.AddComponent<LookAtCamera>();
		(hologram.subtitle, hologram.description) = (Add<TMP_Text>("Subtitle", hologram), Add<TMP_Text>("Description", hologram));
		prefabs.hitText = Add<HitText>("HitText", hidden);
		prefabs.hitText.Set("text", Add<TMP_Text>("Text", prefabs.hitText));

		var network = Add<NetworkManager>("NetworkManager");
		network.PlayerPrefab = simple ? Add<SimplePlayer>("SimplePlayer", hidden).gameObject : player.gameObject;
		network.gameObject.AddComponent<UNetTransport>();
		network.gameObject.AddComponent<MultiplayerServer>();
		var volume = Add<PostProcessVolume>("PauseHandler");
		volume.profile = new PostProcessProfile { settings = { new ColorGrading() } };
		volume.gameObject.AddComponent<PauseHandler>().Set("volume", volume);
		Add<InventoryStorage>("InventoryStorage");

		var canvas = Add<MainMenuCanvas>("MainMenuCanvas", New("MainMenu"));
		canvas.Set("IPfield", Add<TMP_InputField>("ip", canvas)).Set("portField", Add<TMP_InputField>("port", canvas))
			.Set("connectButton", Add<Button>("connect", canvas)).Set("hostButton", Add<Button>("host", canvas)).Set("quitButton", Add<Button>("quit", canvas));

		// With the player at spawnPos (200,1,330), its camera is at (200,2.7,330), about 1.97 from
		// the gun and 2.21 from the coin; both are within pickup radius 3, so the gun is taken
		// first.
		Item(Add<Item>("Coin", null, new(201, 1, 331)), "A coin.", false);
		Item(Add<Gun>("Gun", null, new(200, 1, 331)), "Shoots.", true);
		// This is 11 along z from spawnPos; its Hand is child 0 and WeaponHolder is child 1.
		var npc = Add<NavMeshAgent>("NPC", null, new(200, 1, 341));
		npc.gameObject.AddComponent<Rigidbody>();
		Add<Hand>("Hand", npc);
		var weaponHolder = New("WeaponHolder", npc);
		Item(Add<Stick>("Stick", weaponHolder), "Hits.", true).Set("keepStill", true);
		npc.gameObject.AddComponent<NPC>().Set("weaponHolder", weaponHolder);
	}
}
