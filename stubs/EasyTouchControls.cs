// Plain stand-in for Easy Touch Controls' d-pad (ETCBase, ETCDPad): it keeps where the game anchors it.
using UnityEngine;

public class ETCBase : MonoBehaviour {
	public enum RectAnchor {
		UserDefined,
		BottomLeft,
		BottonRight
	}

	public RectAnchor anchor;
	public Vector2 anchorOffet;
}

public class ETCDPad : ETCBase {
}
