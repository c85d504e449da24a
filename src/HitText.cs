/*
 * Damage text placed at a position at scale 2 if big, else 1; it shrinks to zero over one second
 * and then destroys itself.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class HitText : MonoBehaviour
{
	[SerializeField] TMP_Text text;

	public void Text(string value, Vector3 position, bool big)
	{
		text.text = value;
		transform.position = position;
		transform.localScale = Vector3.one * (big ? 2 : 1);
		transform.DOScale(Vector3.zero, 1).OnComplete(() => Destroy(gameObject));
	}
}
