/*
 * Gives a scene object pick-up, use and drop behaviour. While no entity holds it, FixedUpdate
 * shows a "Press F to pick up" hologram when the camera is close enough. PickUp either credits the
 * item to inventory or parents it to a holder's hand, and Drop throws it free again. Whether the
 * body is kinematic, collidable and on layer 7 or 0 follows the holder field, which is the only
 * held/dropped state. Update raises onUse on a click only while a non-bot holder has it.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Item : MonoBehaviour
{
	[SerializeField] public ItemObject item;
	public event Action onUse;
	public event Action onDrop;
	public event Action onPickUp;
	public Entity holder;
	TextHologram textHologram;
	Rigidbody rb;
	Collider coll;
	AudioSource source;
	[SerializeField] Vector3 defaultRotation;
	public AudioSource AudioSource => source;
	public bool bot;
	[SerializeField] bool keepStill;



	[SerializeField] bool isCloseStatus;
	[SerializeField] bool shouldGrab;
	public bool ShouldGrab => shouldGrab;
	public string Name => item?.Name ?? transform.name;
	protected virtual void Awake()
	{
		if (!TryGetComponent(out rb))
			rb = gameObject.AddComponent<Rigidbody>();
		// Physics runs only for an item that is dropped and not marked keepStill; a holder
		// assigned in the inspector starts it kinematic.
		rb.isKinematic = keepStill || !isDropped;
		coll = GetComponentInChildren<Collider>();
		source = GetComponent<AudioSource>();
	}

	public bool isDropped => holder == null;
	protected virtual void Start()
	{
		textHologram = Instantiate(PrefabHolder.Instance.textHologramPrefab, transform);
		textHologram.subtitle.text = "Press F to pick up";
		textHologram.description.text = item?.Description;
	}
	protected virtual void Update()
	{
		if (bot || isDropped)
			return;
		if (!Player.Instance)
			return;
		if (Player.Instance.Input.actions["click"].WasPressedThisFrame())
		{
			onUse?.Invoke();
		}
	}
	protected virtual void FixedUpdate()
	{
		if (!Player.Instance) return;
		// Hides the hologram once when the item is held while still flagged close, or when the
		// player is dead, and resets the flag so the hide does not repeat.
		if ((!isDropped && isCloseStatus) || Player.Instance.died)
		{
			textHologram.UpdateVisibility(false);
			isCloseStatus = false;
		}
		if (!isDropped || Player.Instance.died)
			return;
		// The pickup range is 15 units in third person, else the player's PICKUP_RADIUS;
		// visibility is only toggled when that result flips, while position updates every physics
		// step.
		bool close = Vector3.Distance(transform.position, Camera.main.transform.position) < (Player.Instance.thirdPersonTest ? 15 : Player.Instance.PICKUP_RADIUS);
		if (isCloseStatus != close)
		{
			isCloseStatus = close;
			textHologram.UpdateVisibility(close);
		}
		textHologram.UpdatePosition(close);
	}

	public void Drop()
	{
		Drop(null);
	}
	public void Drop(Transform newParent)
	{
		if (!isDropped)
		{
			onDrop?.Invoke();

			Transform chosenHand = holder.Hand.transform ?? transform;
			// The throw direction is read from the hand before the holder is cleared; a hand
			// facing (0,0,1) with up (0,1,0) gives an impulse of (0,5,5).
			Vector3 direction = (chosenHand.forward + chosenHand.up) * 5;
			holder = null;
			transform.SetParent(newParent);
			// Holder is already null here, so isDropped is true: the body turns non-kinematic and
			// the collider is enabled.
			rb.isKinematic = !isDropped;
			coll.enabled = isDropped;
			TransformUtilities.SetLayer(transform, 0);
			if (!newParent)
			{
				rb.AddForce(direction, ForceMode.Impulse);
				rb.AddTorque(transform.right, ForceMode.Impulse);
			}
		}
	}
	public virtual void HandAnimationEvent(string eventName)
	{

	}
	public bool PickUp(Entity newHolder, Transform hand = null)
	{
		// Non-grabbable items are credited instead of held: a "+1 Name" text pops up and the
		// object moves under InventoryStorage, with holder left null.
		if (!shouldGrab)
		{
			HitText hitText = Instantiate(PrefabHolder.Instance.hitText);
			hitText.Text("+1 " + Name, transform.position, false);

			transform.SetParent(InventoryStorage.Instance.transform);
			return true;
		}


		if (newHolder == null) return false;
		holder = newHolder;
		// Any holder that is not a Player marks the item as bot, which makes Update ignore clicks.
		bot = !(holder is Player);
		// An explicit hand wins over the holder's own Hand; if both are missing the parent becomes
		// null and no local snap happens.
		transform.SetParent(hand ?? newHolder.Hand?.transform);
		if (transform.parent)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.Euler(defaultRotation);
		}
		rb.isKinematic = !isDropped;
		TransformUtilities.SetLayer(transform, 7);
		onPickUp?.Invoke();
		return true;
	}
}
