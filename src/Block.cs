/*
 * Caches its own Transform and GameObject on first access, hides itself through Destroy instead of
 * removing the object, and resets its Animator state integer to 0.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public new Transform transform {
		get {
			if (!_transform)
				_transform = base.transform;
			return _transform;
		}
	}
	public Transform _transform;

	public new GameObject gameObject {
		get {
			if (!_gameObject)
				_gameObject = base.gameObject;
			return _gameObject;
		}
	}
	private GameObject _gameObject;

	void Start(){
	}
	
	void Update(){
	}


	void Destroy() {
		gameObject.SetActive (false);
	}
	void OnEnable(){
	}
	void OnDisable(){
		// Stops pending Invoke calls so none fire while the block is inactive.
		CancelInvoke ();
	}
	public void SetNormal(){
		gameObject.GetComponent<Animator>().SetInteger ("state", 0);
	}
}
