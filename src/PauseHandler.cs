/*
 * Global pause controller whose static paused flag and lastAction time are shared by Pause and
 * Resume. Non-soft calls are refused within one second of the last change, measured in unscaled
 * time. Both raise PauseStatusChanged and scale the player's interactable menu canvas in or out
 * over half a second. Non-soft calls also tween Time.timeScale and the colour-grading saturation
 * over one second. SetUpdate(true) keeps these tweens on unscaled time so they still run as
 * timeScale reaches 0.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PauseHandler : MonoBehaviour
{
	static bool paused;
	public static bool Paused => paused;
	[SerializeField] Canvas canvas;
	public static PauseHandler Instance;
	[SerializeField] PostProcessVolume volume;
	ColorGrading color;
	public event System.Action PauseStatusChanged;

	public void PlayerSpawned(Player player)
	{
		canvas = player.InteractableMenu;
	}
	private void Awake()
	{
		Instance = this;
    	Player.PlayerSpawned += PlayerSpawned;
		if (volume)
			color = volume.profile.GetSetting<ColorGrading>();
	}

	private void OnDestroy()
	{
		Player.PlayerSpawned -= PlayerSpawned;
	}

	float lastAction;
	public float LastAction => lastAction;

	public bool Pause(bool soft = false)
	{
		if (!canvas || !Player.Instance)
			return false;
		if (paused) return false;
		// Example: after a resume at 10.0s, a pause at 10.8s is refused; soft calls skip this
		// check.
		if (!soft && Time.unscaledTime <= lastAction + 1.0f)
			return false;
		lastAction = Time.unscaledTime;


		PauseStatusChanged?.Invoke();
		Player.Instance.Paused();
		canvas.enabled = true;
		canvas.transform.DOScale(Vector3.one * 0.01f, 0.5f).SetUpdate(true);
		if (!soft)
		{
			DOTween.To(x => Time.timeScale = x, Time.timeScale, 0, 1).SetUpdate(true);
			// Saturation -100 drains the scene to grey while time stops.
			DOTween.To(x => color.saturation.value = x, color.saturation.value, -100, 1).SetUpdate(true);
		}
		paused = true;
		return true;
	}
	public bool Resume(bool soft = false)
	{
		if (!canvas || !Player.Instance)
			return false;
		if (!paused) return false;
		if (!soft && Time.unscaledTime <= lastAction + 1.0f)
			return false;
		lastAction = Time.unscaledTime;

		PauseStatusChanged?.Invoke();
		// The menu is reset and the canvas disabled only after the shrink finishes.
		canvas.transform.DOScale(Vector3.zero, 0.5f).SetUpdate(true).OnComplete(() =>
		{
			InteractableMenu.Instance.Reset();
			canvas.enabled = false;
		});
		
		if (!soft)
		{
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
			DOTween.To(x => Time.timeScale = x, Time.timeScale, 1, 1).SetUpdate(true);
			DOTween.To(x => color.saturation.value = x, color.saturation.value, 0, 1).SetUpdate(true);
		}
		paused = false;
		return true;
	}
}
