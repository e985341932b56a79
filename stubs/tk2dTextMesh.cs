// Stand-in for 2D Toolkit's text mesh: keeps the text and its colours; Commit makes the text the
// one shown, as the real one rebuilds its mesh.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public string _shown = "";

	public void Commit () {
		_shown = text;
	}
}
