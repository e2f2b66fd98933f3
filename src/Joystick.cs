using UnityEngine;

/// <summary>
/// Tracks one finger inside touchZone and turns its offset from basePosition into a clamped,
/// dead-zoned input in InputValue.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour
{
	protected GUITexture joystickGraphic;
	public Rect touchZone;
	public float sensitivity = 1.0f;
	public Vector2 deadZone = new Vector2(0.2f, 0.1f);
	
	public bool useXAxis = true;
	public bool useYAxis = true;

	/// <summary>
	/// Bedzie sie znajdowal po lewej albo prawej czy nie.
	/// </summary>
	public bool left = true;

	protected Rect defaultRect;

	protected Vector2 basePosition;
	private int id = -1;
	
	protected Vector2 input;

	/// <summary>
	/// The graphic stays hidden until a control scheme turns it on; readInput only produces input
	/// while it is enabled.
	/// </summary>
	private void Awake()
	{
		guiTexture.enabled = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		// adjustTouchZone must run before adjustBasePosition, which reads touchZone.center.
		this.adjustTouchZone();
		this.joystickGraphic = this.GetComponent<GUITexture>();
		this.adjustDefaultRect();

		this.adjustBasePosition();

		this.resetJoystick();

		// Overwrites the inspector dead zone, so the serialized value has no effect once Start
		// runs.
		deadZone = SiSProperties.Instance.joyDeadZone;
	}

	/// <summary>
	/// Ustawia w jakim miejscu bazowym sie pojawi joystick. Czy po lewej czy prawej stronie
	/// czy oba maja byc w tym samym miejscu. Na razie ustawia oba w tym samym miejscu.
	/// </summary>
	private void adjustBasePosition()
	{
		basePosition = this.touchZone.center;
		if (!left) {
			this.basePosition = this.touchZone.center;
		}
	}
	
	private void adjustDefaultRect()
	{
		if (this.joystickGraphic == null) {
			this.joystickGraphic = this.GetComponent<GUITexture>();
		}
		defaultRect = this.joystickGraphic.pixelInset;
		// A larger sensitivity shrinks the travel range, so the same drag gives more input.
		// Example: base 1 + rate 0.5 * setting 2 = 2 halves a 100 px inset to 50.
		defaultRect.width /= SiSProperties.Instance.joyBaseSensitivity + SiSProperties.Instance.joySensitivityRate * DataFile.Instance.JoySensitivity;
		defaultRect.height /= SiSProperties.Instance.joyBaseSensitivity + SiSProperties.Instance.joySensitivityRate * DataFile.Instance.JoySensitivity;
	}

	/// <summary>
	/// Czesc ekran ktory bedzie mogl czuc nasz joystick na dotyk przy kontroli dotyku czyli malo klikniecie.
	/// </summary>
	private void adjustTouchZone()
	{
		// The screen's aspect ratio, e.g. 1.775 for 1136x640, is added to the base value.
		float aspectRatio = SiSProperties.Instance.joyScreenBaseValue + (float)Screen.width / Screen.height;
		touchZone.width = Screen.width / aspectRatio;
		touchZone.height = Screen.height / aspectRatio;
		touchZone.x = 0;
		touchZone.y = 0;
		if (!left) {
			// The right-hand joystick gets a zone of the same size flush against the right edge.
			touchZone.x = Screen.width - touchZone.width;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// id < 0 means no finger is captured; only a touch that begins inside the zone captures
		// it, and later touches are ignored until release.
		if (id < 0) {
			foreach (Touch touch in Input.touches) {
				if (touchZone.Contains(touch.position) && touch.phase == TouchPhase.Began) {
					id = touch.fingerId;
					moveJoystick(basePosition);
					break;
				}
			}
		} else {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == id) {
					// The graphic follows the captured finger anywhere on screen, not just inside
					// touchZone, clamped to the travel range.
					moveJoystick(touch.position);
					if (touch.phase == TouchPhase.Ended ||
					    touch.phase == TouchPhase.Canceled) {
						resetJoystick();
					} else {
						readInput(touch.position);
					}
					break;
				}
			}
		}
	}
	
	public virtual void resetJoystick()
	{
		input = Vector2.zero;
		// id must be -1 before moveJoystick so the graphic snaps back to the base instead of being
		// clamped toward the finger.
		id = -1;
		moveJoystick(basePosition);
	}
	
	public virtual void moveJoystick(Vector2 touch)
	{
		if (id != -1) {
			Rect curPos = this.joystickGraphic.pixelInset;
			Vector2 newCenter = touch;
			if (useXAxis) {
				// Clamping to half of defaultRect keeps the knob within its travel range around
				// the base.
				newCenter.x = Mathf.Clamp(newCenter.x, basePosition.x-defaultRect.width/2, basePosition.x+defaultRect.width/2);
			} else {
				newCenter.x = basePosition.x;
			}
			if (useYAxis) {
				newCenter.y = Mathf.Clamp(newCenter.y, basePosition.y-defaultRect.height/2, basePosition.y+defaultRect.height/2);
			} else {
				newCenter.y = basePosition.y;
			}
			curPos.center = newCenter;
			this.joystickGraphic.pixelInset = curPos;
		} else {
			Rect curPos = this.joystickGraphic.pixelInset;
			curPos.center = basePosition;
			this.joystickGraphic.pixelInset = curPos;
		}
	}

	public virtual void readInput(Vector2 touch)
	{
		if (this.joystickGraphic.enabled) {
			if (useXAxis) {
				// Offset is normalized so half the travel width maps to 1. Example: 30 px right
				// with width 100 gives 0.6.
				input.x = Mathf.Clamp((touch.x-basePosition.x)/(defaultRect.width/2), -1, 1);
				if (Mathf.Abs(input.x) < deadZone.x) {
					input.x = 0;
				} else if (input.x > 0) {
					// Removes the dead zone and rescales. Example: 0.6 with dead zone 0.2 gives
					// (0.4)/0.8 = 0.5; full deflection gives 1.
					input.x = (input.x-deadZone.x)/(1f-deadZone.x);
				} else {
					input.x = (input.x+deadZone.x)/(1f-deadZone.x);
				}
			}
			if (useYAxis) {
				input.y = Mathf.Clamp((touch.y-basePosition.y)/(defaultRect.height/2), -1, 1);
				if (Mathf.Abs(input.y) < deadZone.y) {
					input.y = 0;
				} else if (input.y > 0) {
					input.y = (input.y-deadZone.y)/(1f-deadZone.y);
				} else {
					input.y = (input.y+deadZone.y)/(1f-deadZone.y);
				}
			}
		}
	}
	
	public Vector2 InputValue
	{
		get {
			return this.input;
		}
	}
	
	public Rect DefaultRect
	{
		get { return this.defaultRect; }
		set { this.defaultRect = value; }
	}

	/// <summary>
	/// Updates the joystick size.
	/// </summary>
	public void UpdateSensitivity()
	{
		this.adjustDefaultRect();
	}
}
