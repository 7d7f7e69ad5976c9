// Stand-ins for the 2D Toolkit (tk2d) components the menus use. Nothing is drawn here: a text mesh
// keeps its text, and the host presses and releases a button.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";

	public void Commit() {
	}
}

public class tk2dSprite : MonoBehaviour {
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	public void Press() {
		if(ButtonDownEvent != null) ButtonDownEvent(this);
	}

	public void Release() {
		if(ButtonUpEvent != null) ButtonUpEvent(this);
	}
}
