// NGUI-style anchor stand-in: keeps its screen-relative offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour {
	public Vector2 relativeOffset;
}
