/*
 * Stretches this object's GUI texture to fill the screen, then on every OnGUI pass draws the
 * indicator texture centred on screen, turning at 100 degrees per second.
 */
using UnityEngine;

public class AdditionalLoadingIndicator : MonoBehaviour {

	public Texture2D indicator;
	private float angle = 0f;
	
	// Use this for initialization
	void Start () {
		Rect r = guiTexture.pixelInset;
		r.width = Screen.width;
		r.height = Screen.height;
		guiTexture.pixelInset = r;
	}

	void DrawIndicator () {
		angle += 100f * Time.deltaTime;
		Vector2 p = new Vector2(Screen.width/2f, Screen.height/2f);
		
		Rect r = new Rect(p.x - indicator.width/2f, p.y-indicator.height/2f, indicator.width, indicator.height);
		Matrix4x4 m = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, p);
		GUI.DrawTexture(r, indicator);
		// Restoring the saved matrix keeps the rotation from applying to GUI drawn after the
		// indicator.
		GUI.matrix = m;
	}
	
	void OnGUI () {
		DrawIndicator();
	}
}
