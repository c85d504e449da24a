using UnityEngine;

/// <summary>
/// The player's menu: a page a child; Reset shows the first.
/// </summary>
public class InteractableMenu : MonoBehaviour
{
	public static InteractableMenu Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void Reset()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == 0);
	}
}
