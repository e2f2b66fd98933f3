/*
 * Shows a turnable knob and fills this object's GUITexture bar while the knob is turned in the
 * chosen direction, playing this object's audio while it turns. Each Update compares the knob
 * value with the previous frame's value and adds speed per second to progress when it moved the
 * right way, and the bar width follows progress. When progress reaches originalWidth, the knob and
 * the bar are reset and msg is sent to receiver.
 */
using UnityEngine;

public class Knob : MonoBehaviour {
	
	UIKnob knob;
	
	float progress = 0f;
	
	float lastVal = 0f;
	
	public float width = 0f;
	
	float speed = 150f;
	
	public GameObject receiver;
	public string msg;
	public bool direction = false;
	
	public float originalWidth = 125f;
	
	// Use this for initialization
	void Start () {

		knob = UIKnob.create("knob.png", "knob.png", 0, 0);
		knob.scale *= 1.5f;
		// Scales against a 640-pixel screen height on top of the 1.5 enlargement, e.g. a factor of
		// 1.125 on a 720-high screen.
		knob.scale *= Screen.height/ 640f;
		
		knob.continuous = true;
		if (DataFile.Instance.ControlScheme == 1) { //DUAL
			knob.positionFromTopLeft(0.65f, 0.05f);	
		} else {
			knob.positionFromTopLeft(0.65f, 0.75f);
		}		
		
		knob.normalTouchOffsets = new UIEdgeOffsets( 10 );
		knob.highlightedTouchOffsets = new UIEdgeOffsets( 30 );
		
		knob.onKnobChanged += onKnobChanged;
		knob.value = 0.3f;
		
		this.guiTexture.enabled = true;
		
		width *= Screen.width/960f;
		originalWidth *= Screen.width/960f;
		Rect rct = this.guiTexture.pixelInset;
		rct.x *= Screen.height/640f;
		rct.y *= Screen.height/640f;
		rct.height *= Screen.height/640f;
		this.guiTexture.pixelInset = rct;		
	}
	
	// Update is called once per frame
	void Update () {
		if (!direction) {
			// A rising value counts as turning forward; the second test catches the wrap from near
			// 1 back to near 0, e.g. last 0.98 and now 0.05 gives 0.05 + 0.02 = 0.07.
			if (knob.value > lastVal || knob.value + (1-lastVal) < 0.1f) {
				// At 150 per second, filling a 125-wide bar on a 960-wide screen takes about 0.83
				// s of turning.
				progress += Time.deltaTime*speed;
				if (!this.audio.isPlaying) {
					this.audio.Play();
				}
			} else {
				if (this.audio.isPlaying) {
					this.audio.Stop();
				}
			}
			lastVal = knob.value;
			Debug.Log (progress);
			if (progress>0) {
				Rect rct = this.guiTexture.pixelInset;
				// Dividing by originalWidth and multiplying back leaves the width equal to
				// progress.
				rct.width = progress/originalWidth*originalWidth;
				this.guiTexture.pixelInset = rct;
				// Once the bar is full, the knob is released and zeroed and the bar is shrunk
				// before receiver is told, so the next turn starts from empty.
				if (originalWidth - progress < 0.1f) {
					knob.highlighted = false;
					knob.value = 0f;
					progress = 0f;
					rct.width = 0.3f;
					this.guiTexture.pixelInset = rct;
					if (receiver != null) {
						receiver.SendMessage(msg);
					}
				}
			}
		}
		else {
			// Mirror of the branch above for counter-clockwise turning: last 0.02 to now 0.95 wraps.
			if (knob.value < lastVal || lastVal + (1-knob.value) < 0.1f) {
				progress += Time.deltaTime*speed;
				if (!this.audio.isPlaying) {
					this.audio.Play();
				}
			} else {
				if (this.audio.isPlaying) {
					this.audio.Stop();
				}
			}
			lastVal = knob.value;
			if (progress>0) {
				Rect rct = this.guiTexture.pixelInset;
				rct.width = progress/originalWidth*originalWidth;
				this.guiTexture.pixelInset = rct;
				if (originalWidth - progress < 0.1f) {
					knob.highlighted = false;
					knob.value = 0f;
					progress = 0f;
					rct.width = 0.3f;
					this.guiTexture.pixelInset = rct;
					if (receiver != null) {
						receiver.SendMessage(msg);
					}
				}
			}
		}
	}
	
	public void onKnobChanged( UIKnob sender, float value )
	{
	}
	
	public void startMultiplierTimer() {
		Rect rct = this.guiTexture.pixelInset;
		rct.width = 0f;
		this.guiTexture.pixelInset = rct;
		this.guiTexture.enabled = true;
	}
}
