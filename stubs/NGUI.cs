// Stand-in for the NGUI user-interface package, which can't be had here: labels, sprites and toggles
// keep their values, and SpringPanel slides its panel to a target.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public int depth;
}

public class UIToggle : MonoBehaviour {
	public bool value;
	public bool isChecked { get { return value; } set { this.value = value; } }
}

// While enabled, moves its transform part of the way to target each frame; on arrival it stops there.
public class SpringPanel : MonoBehaviour {
	public Vector3 target;

	void Update () {
		Vector3 d = target - transform.localPosition;
		transform.localPosition += d * 0.25f;
		if (System.Math.Abs (d.x) + System.Math.Abs (d.y) + System.Math.Abs (d.z) < 1) {
			transform.localPosition = target;
			enabled = false;
		}
	}
}
