/*
 * Item prompt whose subtitle and description start hidden; UpdatePosition puts it one unit above
 * its parent only when close is true.
 */
using TMPro;
using UnityEngine;

public class TextHologram : MonoBehaviour
{
	public TMP_Text subtitle, description;

	private void Awake()
	{
		UpdateVisibility(false);
	}

	public void UpdateVisibility(bool show)
	{
		subtitle.gameObject.SetActive(show);
		description.gameObject.SetActive(show);
	}

	public void UpdatePosition(bool close)
	{
		if (close)
			transform.position = transform.parent.position + Vector3.up;
	}
}
