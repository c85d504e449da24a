/*
 * xUnit tests that drive the game through Program's commands and frames in-process, or run the
 * built game as a child process fed commands on standard input for the networked cases; each test
 * reloads the scenes and then checks scene state.
 */
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using static Program;
using Vector3 = System.Numerics.Vector3;

public class Tests
{
	/// <summary>
	/// Each step is one 0.02 s frame; Run(0.04f) is exactly two frames.
	/// </summary>
	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
			Engine.Frame();
	}

	/// <summary>
	/// Two frames after each command let a press, which is due on the next frame, reach Update.
	/// </summary>
	static void Type(params string[] commands)
	{
		foreach (var command in commands)
		{
			Command(command);
			Run(0.04f);
		}
	}

	static void Host(params string[] commands)
	{
		Load(false);
		Type(["port 7780", "host", .. commands]);
	}
	static T Find<T>() => Object.FindObjectOfType<T>();

	/// <summary>
	/// The appended wait 5 keeps the child alive about five seconds before end of input ends it.
	/// </summary>
	static Process Game(string input)
	{
		var game = Process.Start(new ProcessStartInfo("dotnet", "Game.dll") { RedirectStandardInput = true, RedirectStandardOutput = true });
		game.StandardInput.Write(input + "\nwait 5\n");
		game.StandardInput.Close();
		return game;
	}

	[Fact]
	public void StartLoadsTheGameScene()
	{
		Load(false);
		Assert.True(Find<LoadGameTest>() == null && Find<MainMenuCanvas>());
	}

	[Fact]
	public void HostSpawnsThePlayerButNotWithAnEmptyPortNorAConnectWithNoHost()
	{
		Load(false);
		Type("port");
		// With the port field empty, host throws FormatException; it surfaces here because Command
		// is called without Engine.Try.
		Assert.Throws<System.FormatException>(() => Command("host"));
		Type("ip 127.0.0.1", "port 7780", "connect");
		Thread.Sleep(300);
		Run(0.1f);
		Assert.False(Find<Player>() || Find<UnityEngine.UI.Button>().interactable);
		Type("host");
		// Hosting must leave iLP, iS and iH all true and remove the menu.
		Assert.True(Find<script_playernetwork>() is { iLP: true, iS: true, iH: true } && !Find<MainMenuCanvas>());
	}

	[Fact]
	public void JoinSpawnsTheClientsPlayer()
	{
		// Show lists only active objects, so a line starting with Player means the host has
		// spawned its player.
		using var host = Game("port 7781\nhost\nshow");
		while (!host.StandardOutput.ReadLine().StartsWith("Player "));
		Load(false);
		Type("ip 127.0.0.1", "port 7781", "connect");
		Thread.Sleep(500);
		Run(0.04f);
		host.Kill();
		Assert.True(Find<script_playernetwork>() is { iLP: true, iS: false });
	}

	/// <summary>
	/// 4000 ms is shorter than the appended wait, so the exit must come from quit and not from end
	/// of input.
	/// </summary>
	[Fact]
	public void QuitEndsTheGame() => Assert.True(Game("quit").WaitForExit(4000));

	[Fact]
	public void SimplePlayerSpawnsAndTheMenuGoes()
	{
		Load(true);
		Type("port 7783", "host");
		Assert.True(Find<SimplePlayer>() && !Find<MainMenuCanvas>());
	}

	[Fact]
	public void PromptShowsNearALooseItemFacingTheCameraUntilThePlayerDies()
	{
		Host();
		var prompt = Find<Gun>().GetComponentInChildren<TextHologram>();
		Assert.True(prompt.subtitle is { text: "Press F to pick up", gameObject.activeInHierarchy: true } && prompt.GetComponent<LookAtConstraint>().GetSource(0).sourceTransform == Camera.main.transform);
		Assert.Equal(1, Object.Instantiate(PrefabHolder.Instance.textHologramPrefab).GetComponent<LookAtConstraint>().sourceCount);
		// 100 damage takes the player from 100 to zero, so it dies.
		Player.Instance.Damaged(100);
		Run(0.04f);
		Assert.False(prompt.subtitle.gameObject.activeInHierarchy);
	}

	[Fact]
	public void PickupHoldsTheGunThenCollectsTheCoin()
	{
		// The gun is nearer the camera, so the first pickup takes it and the second takes the
		// coin.
		Host("press pickup", "press pickup");
		Assert.True(Find<Gun>().transform.parent == Player.Instance.Hand.transform && InventoryStorage.Instance.transform.GetChild(0).name == "Coin" && Find<HitText>());
	}

	[Fact]
	public void ClickShootsTheNpcWhichClosesInWithItsStickHitsEachSecondAndStopsAfterTheKill()
	{
		// The second click comes two frames after the first, within the gun's 0.5 s cooldown, so
		// only one 10-point shot lands: 100 to 90.
		Host("press pickup", "press click", "press click");
		Assert.Equal(90, Find<NPC>().health);
		Run(4);
		// 60 is two stick hits of 20.
		Assert.Equal(60, Player.Instance.health);
		Run(3);
		Assert.True(Player.Instance.died && Find<Stick>().transform.parent.name == "WeaponHolder");
	}

	[Fact]
	public void NpcWandersWithinFive()
	{
		Load(false);
		var start = Find<NPC>().transform.position;
		Run(1);
		var moved = Vector3.Abs(Find<NPC>().transform.position - start);
		Assert.True(moved != Vector3.Zero && moved.X < 5 && moved.Z < 5);
	}

	[Fact]
	public void KilledNpcStopsAndThrowsItsStickForGood()
	{
		Host("press pickup", "press click");
		Run(3);
		Find<NPC>().Damaged(90, Player.Instance);
		Run(0.1f);
		Assert.True(Find<NPC>().died && !Find<UnityEngine.AI.NavMeshAgent>().enabled && !Find<Stick>().transform.parent && Find<Stick>().GetComponent<Rigidbody>().velocity.Z > 0);
	}

	[Fact]
	public void NpcWithAGunShootsFromElevenAwayLeadingItsTarget()
	{
		Host();
		var npc = Find<NPC>();
		Object.Destroy(Find<Stick>().gameObject);
		// Child 1 is WeaponHolder, because Hand was created first.
		Find<Gun>().transform.SetParent(npc.transform.GetChild(1));
		Player.Instance.GetComponent<Rigidbody>().velocity = Vector3.UnitX;
		npc.Damaged(10, Player.Instance);
		// 90 health is one gun shot; forward.X above 0.6 means the NPC faces toward +X, where the
		// player is moving.
		Assert.True(Player.Instance.health == 90 && npc.transform.forward.X > 0.6f);
	}

	[Fact]
	public void PauseStopsTimeThenResumeHidesTheMenuOnItsFirstPage()
	{
		Host();
		Run(1);
		Type("press pause");
		Run(1);
		var page = Player.Instance.InteractableMenu.transform.GetChild(0).gameObject;
		var saturation = Find<PostProcessVolume>().profile.GetSetting<ColorGrading>().saturation;
		Assert.True(PauseHandler.Paused && Time.timeScale == 0 && saturation.value == -100);
		// Hiding the page first shows that resuming makes it active again.
		page.SetActive(false);
		Type("press pause");
		Run(1);
		Assert.True(page.activeInHierarchy && !Cursor.visible && Time.timeScale == 1 && saturation.value == 0);
	}

	[Fact]
	public void PauseWaitsASecondUnlessSoftAndSoftKeepsTime()
	{
		Host();
		Assert.True(PauseHandler.Instance.Pause(true) && !PauseHandler.Instance.Resume() && PauseHandler.Instance.Resume(true) && Time.timeScale == 1);
	}

	[Fact]
	public void CameraModeRewiresHologramsAndWidensPickupToTheStickElevenAway()
	{
		Host();
		// Clearing the source shows that the camera toggle sets it again.
		Find<LookAtConstraint>().SetSource(0, new ConstraintSource());
		// With the camera at (200,2.7,330), radius 15 lets the third pickup reach the stick about
		// 11.1 away.
		Type("press camera", "press pickup", "press pickup", "press pickup");
		Assert.True(Find<LookAtConstraint>().GetSource(0).sourceTransform == Camera.main.transform && !Find<Stick>().isDropped);
	}
}
