// Image-effect stand-in: the grayscale camera effect. Nothing is drawn; only its enabled flag matters.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour {
}
