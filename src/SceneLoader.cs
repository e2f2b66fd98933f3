using UnityEngine;

// The loader of scene "loadingScene": loads the scene SetOfOptions.sceneIndex names. Behaviour
// comes with its own issue.
public class SceneLoader : MonoBehaviour
{
}
