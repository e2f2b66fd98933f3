// NGUI-style widget stand-in: UIWidget base (colour, alpha), UILabel, UISprite, UIFilledSprite. Nothing is drawn; they keep their state.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);

	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UIFilledSprite : UISprite {
}
