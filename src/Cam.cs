/*
 * Fits the camera viewport at start so a view made for a base ratio of about 1.78 keeps its shape
 * on narrower screens, while screens wider than 1.4 keep the full viewport.
 */
using UnityEngine;

public class Cam : MonoBehaviour {
	public static float moveFarBGX = 0;
	private Vector3 startMousePos;
	private int possibleLeft = -5;
	private int possibleRight = 5;
	private int possibleBottom = 2;
	private int possibleTop = -2;

	void Start () {
		float baseRatio = 1.77777777778f;
		float currentRatio = (float)Screen.width / Screen.height;
		if (currentRatio > 1.4f) {
			return;
		}
		// Example: a 1024x768 screen gives 1.333, so newRatio is 0.75 and the view becomes full
		// width and 0.75 high, with 0.125 bands above and below.
		float newRatio = currentRatio / baseRatio;
		Camera camera = GetComponent<Camera> ();
		if (newRatio < 1f) {
			Rect newRect = camera.rect;
			newRect.width = 1f;
			newRect.height = newRatio;
			newRect.x = 0f;
			newRect.y = (1f - newRatio) / 2f;
			camera.rect = newRect;
		} else {
			float newRatio2 = 1f / newRatio;
			Rect newRect = camera.rect;
			newRect.width = newRatio2;
			newRect.height = 1f;
			newRect.x = (1f - newRatio2) / 2f;
			newRect.y = 0f;
			camera.rect = newRect;
		}
		Debug.Log ("XXXXXXXXXXXXXXXXXXXXXX=="+Screen.width+" "+Screen.height);
	}

	void Update () {
	}

	private void AdjustCameraPositionForTranslate(Vector3 shift) {
		transform.position = new Vector3(Mathf.Clamp(transform.position.x + shift.x, possibleLeft, possibleRight), Mathf.Clamp(transform.position.y + shift.y, possibleBottom, possibleTop), transform.position.z);
	}
}
