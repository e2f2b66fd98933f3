/*
 * Shifts this object's on-screen offset depending on whether ads are turned off in the stored
 * player preferences. When a UIAnchor is present, its relative offset gets one of two inspector
 * vectors. Otherwise every TweenPosition on the object is retargeted to that offset instead.
 */
using UnityEngine;

public class AdsGuiPlacement : MonoBehaviour {

	private UIAnchor anchor = null;
	public Vector2 withAdsOffset = new Vector2();
	public Vector2 withoutAdsOffset = new Vector2();
	
	// Use this for initialization
	void Start () {
		bool ads = false;
		// Any stored value other than 1, including a missing key read as 0, counts as ads being
		// shown.
		if(PlayerPrefs.GetInt("AdsDisabled") == 1)
		{
			ads = false;
		} else 
		{
			ads = true;
		}
		anchor = GetComponent<UIAnchor>();
		if(anchor)
		{
			if(ads) 
			{
				anchor.relativeOffset = withAdsOffset;
			} else {
				anchor.relativeOffset = withoutAdsOffset;
			}
		} else 
		{
			TweenPosition[] tweens = transform.GetComponents<TweenPosition>();
			foreach(TweenPosition tween in tweens)
			{
				if(ads) 
				{
					// Only x and y are replaced, and the tween's existing z is kept, so depth is
					// left unchanged.
					tween.to = new Vector3(withAdsOffset.x, withAdsOffset.y, tween.to.z);
				} else 
				{
					tween.to = new Vector3(withoutAdsOffset.x, withoutAdsOffset.y, tween.to.z);
				}
			}
		}
	}
}
