/*
 * The player entity: Start sets the static Instance and raises PlayerSpawned, and each Update
 * polls input to pick up the nearest dropped item, toggle pause, or flip thirdPersonTest and raise
 * CameraModeChanged.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : Entity
{
	public static Player Instance;
	public static event Action<Player> PlayerSpawned;
	public event Action CameraModeChanged;
	public readonly float PICKUP_RADIUS = 3;
	public bool thirdPersonTest;
	[SerializeField] Canvas interactableMenu;
	public Canvas InteractableMenu => interactableMenu;
	public PlayerInput Input => GetComponent<PlayerInput>();

	private void Start()
	{
		Instance = this;
		PlayerSpawned?.Invoke(this);
	}

	public override void Update()
	{
		base.Update();
		// Pickup distance is measured from the main camera: 15 in third-person mode, else
		// PICKUP_RADIUS 3.
		if (Input.actions["pickup"].WasPressedThisFrame())
			TransformUtilities.Nearest<Item>(Camera.main.transform.position, thirdPersonTest ? 15 : PICKUP_RADIUS, item => item.isDropped)?.PickUp(this);
		if (Input.actions["pause"].WasPressedThisFrame())
			_ = PauseHandler.Paused ? PauseHandler.Instance.Resume() : PauseHandler.Instance.Pause();
		if (Input.actions["camera"].WasPressedThisFrame())
		{
			thirdPersonTest = !thirdPersonTest;
			CameraModeChanged?.Invoke();
		}
	}

	public void Paused()
	{
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}
}
