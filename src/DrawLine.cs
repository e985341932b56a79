using UnityEngine;

public class DrawLine : MonoBehaviour {
	private LineRenderer line;
	private Vector3 mousePos;
	public Material material;
	int currLines = 0;
	void Update() {

		if(Input.GetMouseButtonDown(0)){
			// A new line is made only when none is in progress; the LineRenderer keeps exactly two
			// points.
			if(line == null) {
				createLine();
			}
			// cache mouse position from screen to world point 
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = 0; // make it zero to maintain line inside view 
			line.SetPosition (0,mousePos);
			line.SetPosition (1,mousePos);
		}else if(Input.GetMouseButtonUp(0)) {
			if(line) {
				mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				mousePos.z = 0;
				line.SetPosition (1,mousePos);
				
				// Dropping the reference leaves the finished line in the scene and makes the next
				// press start a new one.
				line = null; // line ended so make it null
				currLines++;
			}
		}
		else if(Input.GetMouseButton(0)) {
			if(line) {
				{
					mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					mousePos.z = 0;
					line.SetPosition (1, mousePos);
				}
			}
		}
	}

	void createLine() {
		// The counter gives each line object a distinct name.
		line = new GameObject("Line"+currLines).AddComponent<LineRenderer>();
		line.material= material;
		line.SetVertexCount (2);
		line.SetWidth(0.15f, 0.15f);
		line.useWorldSpace = true;
	}
}
