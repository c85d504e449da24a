/*
 * Keeps an object facing the main camera through a LookAtConstraint rotated 180 degrees about Y
 * with no roll. The camera is wired as source 0 once a player exists, either at Awake or when
 * PlayerSpawned fires, and again whenever that player's camera mode changes. Check runs before
 * each update, returning false once the object is destroyed and re-adding the constraint if it is
 * gone.
 */
using UnityEngine;
using UnityEngine.Animations;

public class LookAtCamera : MonoBehaviour
{
	LookAtConstraint lookAtConstraint;
	Player player;


	private void Awake()
	{
		// Wires the camera source at once if a player exists, else once Spawn supplies one.
		Player.PlayerSpawned += Spawn;
		Check();
		lookAtConstraint = GetComponent<LookAtConstraint>() ?? gameObject.AddComponent<LookAtConstraint>();
		lookAtConstraint.constraintActive = true;
		lookAtConstraint.rotationOffset = new Vector3(0,180,0);
		lookAtConstraint.roll = 0;
		if (Player.Instance)
			Spawn(Player.Instance);
		UpdateFromCameraMode();
	}

	private void OnDestroy()
	{
		Player.PlayerSpawned -= Spawn;
		if (player)
			player.CameraModeChanged -= UpdateFromCameraMode;
	}

	private void Spawn(Player player)
	{
		this.player = player;
		player.CameraModeChanged += UpdateFromCameraMode;
		UpdateFromCameraMode();
	}

	public void UpdateFromCameraMode()
	{
		if(!Check())
			return;
		if (!player)
			return;
		// A source is added only on first use, so later updates overwrite source 0 instead of
		// stacking sources.
		if(!(lookAtConstraint.sourceCount > 0))
			lookAtConstraint.AddSource(new ConstraintSource());
		var c = lookAtConstraint.GetSource(0);

		c.weight = 1;
		c.sourceTransform = Camera.main.transform;
		// ConstraintSource is a struct, so the edited copy has to be written back.
		lookAtConstraint.SetSource(0, c);
	}

	private bool Check()
	{
		if (!this || !transform || !gameObject)
		{
			return false;
		}
		if(!TryGetComponent(out lookAtConstraint))
			lookAtConstraint = gameObject.AddComponent<LookAtConstraint>();
		return true;
	}
}
