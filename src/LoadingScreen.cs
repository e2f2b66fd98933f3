using UnityEngine;

// On the menu's "LoadingScreen": Load(sceneIndex) starts loading a city through "loadingScene".
// Behaviour comes with its own issue.
public class LoadingScreen : MonoBehaviour
{
	public void Load(int sceneIndex)
	{
	}
}
