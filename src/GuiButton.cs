/*
 * A GUITexture button that sends a named message, with itself as the argument, to a receiver
 * object when it is clicked or tapped.
 */
using System;
using UnityEngine;

[AddComponentMenu("GUI/Button")]
[RequireComponent(typeof(GUITexture))]
public class GuiButton : MonoBehaviour{

	public bool HitTest (Vector2 pos) {
        // Tests a screen position against the texture's screen rectangle, using z = 0.
        return guiTexture.HitTest(new Vector3(pos.x, pos.y, 0));
    }

	virtual public void OnMouseDown()
	{
		// Nothing is sent unless both a receiver and a non-empty message name are set.
		if((reciver != null) && (message != String.Empty))
		{
		reciver.SendMessage(message, this);
		}
	}

	public GameObject reciver;
	public String message = String.Empty;

	void Update()
	{
		foreach(Touch touch in Input.touches)
		{
			// Only the first touch over the button is considered. It fires only at the start of a
			// single tap, so holds, moves and double taps do nothing.
			if(HitTest(touch.position))
			{
				if(touch.phase == TouchPhase.Began && (touch.tapCount == 1) && (reciver != null) && (message != String.Empty))
				{
					reciver.SendMessage(message, this);
				}
				break;
			}
		}
	}
}
