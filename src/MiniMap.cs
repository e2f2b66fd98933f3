/*
 * Draws a 2D radar with immediate-mode GUI. Start sizes the radar as a share of screen width,
 * builds solid blip textures and, unless a texture is supplied, a ringed background, then finds
 * the centre object by tag. Each OnGUI draws the background, the centre dot and a blip for every
 * object carrying an active tag, then recomputes the radar position. drawBlip maps world X/Z
 * offsets from the centre object into radar pixels, pins far targets to the edge and rotates by
 * the camera's yaw.
 */
using System;
using UnityEngine;

public class MiniMap : MonoBehaviour
{
	public Vector2 radarLocationCustom;

	public enum RadarLocations
	{
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		Left,
		Center,
		Right,
		Custom
	}

	public enum RadarTypes
	{
		Textured,
		Round,
		Transparent
	}

	public RadarLocations radarLocation = RadarLocations.BottomCenter;

	public RadarTypes radarType = RadarTypes.Round;

	public Texture2D radarTexture;

	public Color radarBackgroundA = new Color(255f, 255f, 0f);

	public Color radarBackgroundB = new Color(0f, 255f, 255f);

	/// <summary>
	/// Radar diameter as a fraction of screen width; for example, 0.2 at 1280 pixels gives a
	/// 256-pixel square.
	/// </summary>
	public float radarSize = 0.2f;

	/// <summary>
	/// Radar pixels per world unit before Start scales it by Screen.height / 640.
	/// </summary>
	public float radarZoom = 0.6f;

	public Color radarCenterColor = new Color(255f, 255f, 255f);

	public Color radarBlip1Color = new Color(0f, 0f, 255f);

	public Color radarBlip2Color = new Color(0f, 255f, 0f);

	public Color radarBlip3Color = new Color(255f, 0f, 0f);

	public Color radarBlip4Color = new Color(255f, 0f, 255f);

	/// <summary>
	/// Distance above the bottom edge in 640-pixel-high reference units, used only by Custom
	/// placement.
	/// </summary>
	public int radarYPos = 150;

	public bool radarCenterActive = false;

	public string radarCenterTag;

	public bool radarBlip1Active = false;

	public string radarBlip1Tag;

	public bool radarBlip2Active = false;

	public string radarBlip2Tag;

	public bool radarBlip3Active = false;

	public string radarBlip3Tag;

	public bool radarBlip4Active = false;

	public string radarBlip4Tag;

	private GameObject _centerObject;

	private int _radarWidth;

	private int _radarHeight;

	private Vector2 _radarCenter;

	private Texture2D _radarCenterTexture;

	private Texture2D _radarBlip1Texture;

	private Texture2D _radarBlip2Texture;

	private Texture2D _radarBlip3Texture;

	private Texture2D _radarBlip4Texture;

	private void Start()
	{
		// With ads disabled, the radar sits lower (120 instead of 150 reference units).
		if (PlayerPrefs.GetInt("AdsDisabled") == 1)
		{
			radarYPos = 120;
		}
		_radarWidth = (int)((float)Screen.width * radarSize);
		_radarHeight = _radarWidth;
		setRadarLocation();
		_radarCenterTexture = new Texture2D(3, 3, TextureFormat.ARGB32, false);
		_radarBlip1Texture = new Texture2D(3, 3, TextureFormat.ARGB32, false);
		_radarBlip2Texture = new Texture2D(3, 3, TextureFormat.ARGB32, false);
		_radarBlip3Texture = new Texture2D(3, 3, TextureFormat.ARGB32, false);
		_radarBlip4Texture = new Texture2D(3, 3, TextureFormat.ARGB32, false);
		CreateBlipTexture(_radarCenterTexture, radarCenterColor);
		CreateBlipTexture(_radarBlip1Texture, radarBlip1Color);
		CreateBlipTexture(_radarBlip2Texture, radarBlip2Color);
		CreateBlipTexture(_radarBlip3Texture, radarBlip3Color);
		CreateBlipTexture(_radarBlip4Texture, radarBlip4Color);
		if (radarType != RadarTypes.Textured)
		{
			radarTexture = new Texture2D(_radarWidth, _radarHeight, TextureFormat.ARGB32, false);
			CreateRoundTexture(radarTexture, radarBackgroundA, radarBackgroundB);
		}
		// Uses the first object with the centre tag; if none is found, the [0] index throws.
		_centerObject = GameObject.FindGameObjectsWithTag(radarCenterTag)[0];
		// For example, at a screen height of 1080 the zoom becomes 0.6 * 1.6875 = 1.0125.
		radarZoom *= (float)Screen.height / 640f;
	}

	private void OnGUI()
	{
		if (radarType != RadarTypes.Transparent)
		{
			Rect radarRect = new Rect(_radarCenter.x - (float)(_radarWidth / 2), _radarCenter.y - (float)(_radarHeight / 2), _radarWidth, _radarHeight);
			GUI.DrawTexture(radarRect, radarTexture);
		}
		if (radarCenterActive)
		{
			Rect centerRect = new Rect(_radarCenter.x - 3f, _radarCenter.y - 3f, 6f, 6f);
			centerRect.width *= (float)Screen.height / 640f;
			centerRect.height *= (float)Screen.height / 640f;
			GUI.DrawTexture(centerRect, _radarCenterTexture);
		}
		// Each active tag is searched again on every OnGUI call.
		if (radarBlip1Active)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(radarBlip1Tag))
			{
				drawBlip(go, _radarBlip1Texture);
			}
		}
		if (radarBlip2Active)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(radarBlip2Tag))
			{
				drawBlip(go, _radarBlip2Texture);
			}
		}
		if (radarBlip3Active)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(radarBlip3Tag))
			{
				drawBlip(go, _radarBlip3Texture);
			}
		}
		if (radarBlip4Active)
		{
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(radarBlip4Tag))
			{
				drawBlip(go, _radarBlip4Texture);
			}
		}
		// Recomputed after drawing, so a change of screen size or control scheme takes effect on
		// the next call.
		setRadarLocation();
	}

	private void drawBlip(GameObject go, Texture2D blipTexture)
	{
		// If the centre object is gone, no blips are drawn.
		if ((bool)_centerObject)
		{
			Vector3 centerPosition = _centerObject.transform.position;
			Vector3 targetPosition = go.transform.position;
			float distance = Vector3.Distance(centerPosition, targetPosition);
			// Offsets are centre minus target, so the rect subtracts offsetX and adds offsetZ;
			// because GUI y grows downward, a target further along +Z appears higher.
			float offsetX = centerPosition.x - targetPosition.x;
			float offsetZ = centerPosition.z - targetPosition.z;
			offsetX *= radarZoom;
			offsetZ *= radarZoom;
			Rect blipRect;
			Vector2 pivotPoint;
			float cameraYaw;
			// Visible radius in world units; for example, width 256 and zoom 0.6 give 127 / 0.6 ≈
			// 211.7, and farther targets are pinned to that edge.
			if (distance <= (_radarWidth - 2) * 0.5 / radarZoom)
			{
				blipRect = new Rect(_radarCenter.x - offsetX - 3f, _radarCenter.y + offsetZ - 3f, 6f, 6f);
				blipRect.width *= (float)Screen.height / 640f;
				blipRect.height *= (float)Screen.height / 640f;
				pivotPoint = new Vector2(_radarCenter.x - 3f, _radarCenter.y);
				cameraYaw = Camera.main.transform.eulerAngles.y;
			}
			else
			{
				// Projects the target onto the edge circle along its direction from the centre,
				// then recomputes the offsets.
				targetPosition -= centerPosition;
				targetPosition.Normalize();
				targetPosition = centerPosition + targetPosition * ((float)(_radarWidth - 2) * 0.5f / radarZoom);
				offsetX = centerPosition.x - targetPosition.x;
				offsetZ = centerPosition.z - targetPosition.z;
				offsetX *= radarZoom;
				offsetZ *= radarZoom;
				blipRect = new Rect(_radarCenter.x - offsetX - 3f, _radarCenter.y + offsetZ - 3f, 6f, 6f);
				blipRect.width *= (float)Screen.height / 640f;
				blipRect.height *= (float)Screen.height / 640f;
				pivotPoint = new Vector2(_radarCenter.x - 3f, _radarCenter.y);
				cameraYaw = Camera.main.transform.eulerAngles.y;
			}
			Matrix4x4 matrix = GUI.matrix;
			// Rotates by the negative camera yaw so the map turns with the view; GUI.matrix is
			// saved and restored so only this blip is rotated.
			GUIUtility.RotateAroundPivot(0f - cameraYaw, pivotPoint);
			GUI.DrawTexture(blipRect, blipTexture);
			GUI.matrix = matrix;
		}
	}

	private void CreateBlipTexture(Texture2D tex, Color c)
	{
		// Nine pixels fill the 3x3 texture with one colour.
		Color[] pixels = new Color[9] { c, c, c, c, c, c, c, c, c };
		tex.SetPixels(pixels, 0);
		tex.Apply();
	}

	private void CreateRoundTexture(Texture2D tex, Color a, Color b)
	{
		Color color = new Color(0f, 0f, 0f);
		// For example, width 256 gives a spacing of 32, so the rings have radii 128, 96, 64 and
		// 32.
		int ringSpacing = _radarWidth / 2 / 4;
		for (int i = 0; i < _radarWidth; i++)
		{
			for (int j = 0; j < _radarWidth; j++)
			{
				tex.SetPixel(i, j, color);
			}
		}
		// Largest ring first so smaller ones paint over it: rings 4 and 2 use a, rings 3 and 1 use
		// b, and corners outside the outer circle stay opaque black.
		for (int ring = 4; ring > 0; ring--)
		{
			color = ((ring % 2 != 0) ? b : a);
			DrawFilledCircle(tex, _radarWidth / 2, _radarHeight / 2, ring * ringSpacing, color);
		}
		tex.Apply();
	}

	private void DrawFilledCircle(Texture2D tex, int cx, int cy, int r, Color c)
	{
		for (int i = -r; i < r; i++)
		{
			// The half chord is truncated; for r = 32 and i = 0 it fills rows -32 to 31, so a
			// circle centred at r spans pixels 0 to 2r - 1.
			int halfChord = (int)Mathf.Sqrt(r * r - i * i);
			for (int j = -halfChord; j < halfChord; j++)
			{
				tex.SetPixel(i + cx, j + cy, c);
			}
		}
	}

	public void setRadarLocation()
	{
		// Centres are in GUI coordinates with the origin at top left.
		if (radarLocation == RadarLocations.TopLeft)
		{
			_radarCenter = new Vector2(_radarWidth / 2, _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.TopCenter)
		{
			_radarCenter = new Vector2(Screen.width / 2, _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.TopRight)
		{
			_radarCenter = new Vector2(Screen.width - _radarWidth / 2, _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.Left)
		{
			_radarCenter = new Vector2(_radarWidth / 2, Screen.height / 2);
		}
		else if (radarLocation == RadarLocations.Center)
		{
			_radarCenter = new Vector2(Screen.width / 2, Screen.height / 2);
		}
		else if (radarLocation == RadarLocations.Right)
		{
			_radarCenter = new Vector2(Screen.width - _radarWidth / 2, Screen.height / 2);
		}
		else if (radarLocation == RadarLocations.BottomLeft)
		{
			_radarCenter = new Vector2(_radarWidth / 2, Screen.height - _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.BottomCenter)
		{
			_radarCenter = new Vector2(Screen.width / 2, Screen.height - _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.BottomRight)
		{
			_radarCenter = new Vector2(Screen.width - _radarWidth / 2, Screen.height - _radarHeight / 2);
		}
		else if (radarLocation == RadarLocations.Custom)
		{
			_radarCenter = radarLocationCustom;
			// This scheme branch always replaces radarLocationCustom: scheme 1 puts the radar on
			// the right, others on the left. With integer maths at height 1080 and radarYPos 150,
			// x is 151 and y is 1080 - 253 = 827.
			if (DataFile.Instance.ControlScheme == 2)
			{
				_radarCenter = new Vector2(90 * Screen.height / 640, Screen.height - radarYPos * Screen.height / 640);
			}
			else if (DataFile.Instance.ControlScheme == 1)
			{
				_radarCenter = new Vector2(Screen.width - 90 * Screen.height / 640, Screen.height - radarYPos * Screen.height / 640);
			}
			else
			{
				_radarCenter = new Vector2(90 * Screen.height / 640, Screen.height - radarYPos * Screen.height / 640);
			}
		}
	}
}
