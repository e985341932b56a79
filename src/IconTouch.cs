/*
 * Handles a released mouse or touch by finding the 2D collider under it and acting on that
 * collider's name, according to PlayGame's current state. During play, Help and Load each cost one
 * heart, save the heart count, refresh its text and then lock themselves for one second through
 * Invoke. Other names pause the game, open the new-game popup, show a leaderboard, toggle sound
 * effects or open a store page. In the popup state, No closes the popup and Yes restarts from
 * level 1 and saves.
 */
using UnityEngine ;

public class IconTouch : MonoBehaviour {
	public int _id;
	public GameObject IconSound;
	public Sprite[] SpriteSound;
	public bool _isTouchHelp;
	public bool _isTouchSave;
	void Start () {
		_isTouchHelp = true;
		_isTouchSave = true;
		if (gameObject.name.CompareTo ("Help") == 0)
			_id = 0;
	}

	void Update () {
		if (Input.GetMouseButtonUp(0))
		{
			checkTouch(Input.mousePosition);
		}
	}
	public void SetIsTouchHelp(){
		_isTouchHelp = true;
	}
	public void SetIsTouchSave(){
		_isTouchSave = true;
	}
	public void checkTouch(Vector3 pos)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		// OverlapPoint returns a single collider, so only one of several overlapping colliders is
		// acted on.
		Collider2D hit = Physics2D.OverlapPoint(touchPos);
		if (hit && PlayGame.current._stateGamePlay == PlayGame._STATE_GAME_PLAY.StartPlay) {
			// Get returns -1 once the guard flag is set, which also blocks this paid action.
			if (hit.transform.name.CompareTo ("Help") == 0 && _isTouchHelp==true && PlayGame._currentHeart.Get()>=1) {
				PlayGame.current.CheckSameID ();
				PlayGame._currentHeart.Add (-1);
				SaveGame.current.SaveHeart ();
				EffectObject.Instance.EffectZoom (PlayGame.current._HeartText);
				PlayGame.current.SetText (PlayGame.current._HeartText, "" + PlayGame._currentHeart.Get ());
				_isTouchHelp = false;
				// The flag stays false for one second, so repeated taps in that time cost nothing
				// and do nothing.
				Invoke ("SetIsTouchHelp", 1f);
				Sound.Instance.PlaySoundFX (7);
			}
			if (hit.transform.name.CompareTo ("Load") == 0 && _isTouchSave==true && PlayGame._currentHeart.Get()>=1)
			{
				SaveGame.current.SaveMap();
				PlayGame.current.ShowMessenger("Saved game", 1.5f);
				PlayGame._currentHeart.Add (-1);
				SaveGame.current.SaveHeart ();
				EffectObject.Instance.EffectZoom (PlayGame.current._HeartText);
				PlayGame.current.SetText (PlayGame.current._HeartText, "" + PlayGame._currentHeart.Get ());
				_isTouchSave = false;
				Invoke ("SetIsTouchSave", 1f);
			}
			if (hit.transform.name.CompareTo ("Pause") == 0)
				PlayGame.current.ShowPauseGame ();
			if (hit.transform.name.CompareTo ("IconNew") == 0)
				PlayGame.current.ShowPopUpNewGame ();
			if (hit.transform.name.CompareTo ("Leaderboard") == 0)
				GooglePlay.ShowLeaderboar ();
			if (hit.transform.name.CompareTo ("IconSound") == 0) {
				Sound.SoundSfx = !Sound.SoundSfx;
				// Sprite 0 shows that sound effects are on, and sprite 1 shows that they are off.
				if (Sound.SoundSfx) {
					IconSound.GetComponent<SpriteRenderer> ().sprite = SpriteSound [0];
				} else {
					IconSound.GetComponent<SpriteRenderer> ().sprite = SpriteSound [1];
				}
			}
			if (hit.transform.name.CompareTo ("Rating") == 0){
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.matchgame");
			}
		} else if (hit && PlayGame.current._stateGamePlay == PlayGame._STATE_GAME_PLAY.PopUp) {
			if (hit.transform.name.CompareTo ("No") == 0) {
				PlayGame.current._stateGamePlay =  PlayGame._STATE_GAME_PLAY.StartPlay;
				PlayGame.current._BGPopUpNewGame.SetActive(false);
				AdsAll.Instance.ShowInterstitial();
			}
			if (hit.transform.name.CompareTo ("Yes") == 0) {
				// Set writes only when the stored pair matches, so after a mismatch the score and
				// hearts keep their old values.
				PlayGame._currentScore.Set (0);
				PlayGame._currentHeart.Set (10);
				PlayGame.current.SetText (PlayGame.current._HeartText, "" + PlayGame._currentHeart.Get ());
				PlayGame._Level = 1;
				PlayGame.current.ChangeStyle (PlayGame._Level);
				PlayGame.current.StartNewLevel ();
				PlayGame.current.SetText (PlayGame.current._LevelText, "LEVEL:" + PlayGame._Level);
				SaveGame.current.SaveMap();
				// The save counter is reset to zero and then written out, after the reset map is
				// saved.
				SaveGame.current._count = 0;
				SaveGame.current.SaveCount();
				PlayGame.current._BGPopUpNewGame.SetActive(false);
				MyAds.GetInstance ().ReSetDatabase ();
				AdsAll.Instance.ShowInterstitial();
			}
		}
	}
}
