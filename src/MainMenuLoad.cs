/*
 * Shows a full-screen background with a spinning indicator for just over a second, then swaps in
 * the menu. After that delay, Update stops the indicator and destroys the loading camera. It then
 * unloads both textures and instantiates the prefab at menuPath and the "Main Camera" prefab from
 * Resources. Last, it frees unused assets and destroys its own object.
 */
using UnityEngine;

public class MainMenuLoad : MonoBehaviour {

	private bool init;
	private float time;
	
	private Texture2D bg;
	private bool bLoading = true;
	
	public Texture2D indicator;
	public Camera cam;
	private float angle = 0f;
	
	public string menuPath;
	
	void Start () {
		bg = (Texture2D)((GUITexture)GetComponent("GUITexture")).texture;
		Rect r = ((GUITexture)GetComponent("GUITexture")).pixelInset;
		r.width = Screen.width;
		r.height = Screen.height;
		((GUITexture)GetComponent("GUITexture")).pixelInset = r;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		// init stops a second load in the same frame, before the Destroy of this object takes
		// effect at the end of the frame.
		if (!init && time > 1)
		{

			bLoading = false;

			Destroy (cam.gameObject);

			Resources.UnloadAsset(indicator);
			Resources.UnloadAsset(bg);
			Object menu = Instantiate(Resources.Load(menuPath));
			menu.name = "MenuUI";
		   	GameObject mainCamera = (GameObject)Instantiate(Resources.Load("Main Camera"));
		       	mainCamera.name  = "Main Camera";
			init = true;
			Resources.UnloadUnusedAssets();

			Destroy (gameObject);

		}
	}
	
	void DrawIndicator () {
		angle += 100f * Time.deltaTime;
		Vector2 p = new Vector2(Screen.width/2f, Screen.height/2f);		
		Rect r = new Rect(p.x - indicator.width/2f, p.y-indicator.height/2f, indicator.width, indicator.height);
		Matrix4x4 m = GUI.matrix;		
		GUIUtility.RotateAroundPivot(angle, p);
		GUI.DrawTexture(r, indicator);
		GUI.matrix = m;
	}
	
	void OnGUI () {
		if (bLoading)
		{
			DrawIndicator();	
		}
	}
}
