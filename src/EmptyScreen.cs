using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A scene that goes straight to Splash on its first frame.
/// </summary>
public class EmptyScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SceneManager.LoadScene("Splash");
	}
	
	// Update is called once per frame
	void Update () {
	}


}
