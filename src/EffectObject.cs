/*
 * Pulses a game object's scale: it drops to a quarter, grows in 0.1 steps until it reaches twice
 * the original, then shrinks in 0.05 steps back to the original. Callers reach it through the
 * static Instance, which the most recent Awake sets.
 */
using UnityEngine;
using System.Collections;

public class EffectObject : MonoBehaviour {

	public static EffectObject Instance;

	public GameObject _Object;
	public float _Scale;

	void Awake(){
		Instance = this;
	}
	void Start () {
	
	}
	void Update () {
	
	}

	public void  EffectZoom(GameObject g){
		EffectZoomStart (g);
	}
	private void EffectZoomStart(GameObject g){
		// The first scale seen for the object is kept, so a zoom started during another ends there too.
		if (_Object != g) {
			_Object = g;
			_Scale = g.transform.localScale.x;
		}
		StartCoroutine (EffectZoomGrow(g, _Scale/4,_Scale));
	}
	IEnumerator EffectZoomGrow(GameObject g, float scale, float origin)
	{
		// Example: origin 1 starts at 0.25 and takes 18 steps to reach 2.05, then about 21 shrink
		// steps bring it back to 1.
		if (scale < origin+origin) {
			scale += 0.1f;
			g.transform.localScale = new Vector3 (scale, scale, 1f);
			// Each step waits a fraction of the last frame time, then starts a new coroutine for
			// the next step.
			yield return new WaitForSeconds(0.9f * Time.deltaTime);
			StartCoroutine (EffectZoomGrow(g, scale,origin));
		} else {
			StartCoroutine (EffectZoomShrink(g, scale,origin));
		}
	}
	IEnumerator EffectZoomShrink(GameObject g, float scale,float origin)
	{
		if (scale > origin) {
			scale -= 0.05f;
			g.transform.localScale = new Vector3 (scale, scale, 1f);
			yield return new WaitForSeconds(0.2f * Time.deltaTime);
			StartCoroutine (EffectZoomShrink(g, scale,origin));
		} else {
			// Snaps to the exact origin so float drift from the 0.05 steps does not remain.
			scale = origin;
			g.transform.localScale = new Vector3 (scale, scale, 1f);
		}
	}
}
