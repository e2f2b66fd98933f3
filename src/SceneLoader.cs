using System.Collections;
using UnityEngine;

// The loader of scene "loadingScene", beside its spinner: once the spinner is up it frees unused assets
// and memory, then loads the scene SetOfOptions.sceneIndex names (1 maiami_01, 2 NY_01, 3 LA_01; 0 and the
// initial -1 the menu). playAgain is left as it is for the city to read.
public class SceneLoader : MonoBehaviour
{
	private static readonly string[] scenes = { "menu", "maiami_01", "NY_01", "LA_01" };

	private IEnumerator Start()
	{
		yield return null;
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		int i = SetOfOptions.Instance.sceneIndex;
		Application.LoadLevel(scenes[i > 0 && i < scenes.Length ? i : 0]);
	}
}
