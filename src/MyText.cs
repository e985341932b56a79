/*
 * A behaviour with a private tk2dTextMesh field and empty Start and Update methods.
 */
using UnityEngine;

public class MyText : MonoBehaviour {

	private tk2dTextMesh textMesh;

	void Start () {
	}
	
	void Update () {
	}
}
