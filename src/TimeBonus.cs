/*
 * Counts a shared static timer down to zero and spins this object according to it.
 */
using UnityEngine;

public class TimeBonus : MonoBehaviour {
    public static float _currentTime;
    public static float _timeBonusAfterHit = 5.0f;
	void Start () {
        _currentTime = 0;
	}
	
	
	void Update () {
        _currentTime -= Time.deltaTime;
        if (_currentTime <= 0)
        {
            _currentTime = 0;
        }
        // Nine seconds left gives -360 degrees, and 4.5 gives -180.
        this.transform.eulerAngles = new Vector3(0, 0, _currentTime * 360/ -9);
	}
}
