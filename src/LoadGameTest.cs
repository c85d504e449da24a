using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene at build index "number" as soon as it starts.
/// </summary>
public class LoadGameTest : MonoBehaviour
{

	[SerializeField] int number;

    // Start is called before the first frame update
    void Start()
    {
		SceneManager.LoadScene(number);
	}
}
