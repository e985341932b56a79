using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's main behaviour: the board of blocks, its taps and levels, hearts, score and time.
/// </summary>
public class PlayGame : MonoBehaviour {
	public enum _STATE_GAME_PLAY { StartPlay, PopUp, Pause }
	public static PlayGame current;
	public _STATE_GAME_PLAY _stateGamePlay;
	public static GuardedInt _currentHeart = new GuardedInt (10);
	public static GuardedInt _currentScore = new GuardedInt (0);
	public static GuardedInt _HighScore = new GuardedInt (0);
	public static int _Level = 1;
	public static float _currentTime;
	/// <summary>
	/// Rows and columns of blocks; _Matrix holds them from index 1, inside a ring of empty cells.
	/// </summary>
	public static int _Hang = 6;
	public static int _Cot = 8;
	public static int _CountAllAnimal;
	public int[][] _Matrix;
	public List<Point> _Blocks = new List<Point> ();
	public Point _Selected;
	public GameObject _HeartText;
	public GameObject _LevelText;
	public GameObject _BGPopUpNewGame;
	public GameObject _PauseGame;
	public GameObject _BG;
	public Sprite[] _SpriteBG;

	void Awake () {
		current = this;
		_Matrix = new int[_Hang + 2][];
		for (int i = 0; i < _Hang + 2; i++)
			_Matrix [i] = new int[_Cot + 2];
	}

	void Start () {
		// A counted save is restored; otherwise a new game starts as IconTouch's Yes makes one.
		if (SaveGame.current.LoadCount () > 0) {
			SaveGame.current.LoadAll ();
			ChangeStyle (_Level);
			ShowBlocks ();
		} else {
			_currentScore.Set (0);
			_currentHeart.Set (10);
			_Level = 1;
			ChangeStyle (_Level);
			StartNewLevel ();
		}
		SaveGame.current.LoadHighScore ();
		SetText (_HeartText, "" + _currentHeart.Get ());
		SetText (_LevelText, "LEVEL:" + _Level);
		_stateGamePlay = _STATE_GAME_PLAY.StartPlay;
	}

	void Update () {
		if (_stateGamePlay == _STATE_GAME_PLAY.Pause) {
			if (Input.GetMouseButtonDown (0)) {
				_stateGamePlay = _STATE_GAME_PLAY.StartPlay;
				_PauseGame.SetActive (false);
			}
		} else if (_stateGamePlay == _STATE_GAME_PLAY.StartPlay) {
			_currentTime += Time.deltaTime;
			if (Input.GetMouseButtonUp (0)) {
				Collider2D hit = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition));
				foreach (Point p in _Blocks) {
					if (hit && p.Block == hit.gameObject) {
						TouchBlock (p);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// A second block of the selected one's ID that a path joins removes both; any other tap
	/// moves the selection.
	/// </summary>
	void TouchBlock (Point p) {
		if (_Selected != null && _Selected != p && _Selected._ID == p._ID && CheckLine (_Selected, p)) {
			foreach (Point q in new Point[] { _Selected, p }) {
				_Matrix [q.x] [q.y] = 0;
				q.Block.SetActive (false);
				_Blocks.Remove (q);
			}
			_Selected = null;
			_CountAllAnimal -= 2;
			// A pair made while the bonus dial still turns scores double.
			_currentScore.Add (TimeBonus._currentTime > 0 ? 20 : 10);
			TimeBonus._currentTime = TimeBonus._timeBonusAfterHit;
			if (_currentScore.Get () > _HighScore.Get ()) {
				_HighScore.Set (_currentScore.Get ());
				SaveGame.current.SaveHighScore ();
			}
			if (_CountAllAnimal == 0) {
				_Level++;
				SetText (_LevelText, "LEVEL:" + _Level);
				ChangeStyle (_Level);
				StartNewLevel ();
			}
		} else {
			if (_Selected != null)
				_Selected.Block.GetComponent<Block> ().SetNormal ();
			_Selected = p;
			p.Block.GetComponent<Animator> ().SetInteger ("state", 1);
		}
	}

	/// <summary>
	/// True when at most three straight segments through empty cells join a and b: along a's row
	/// to a column j, along j to b's row, along that row to b; or the same through a row i. The
	/// ring outside the board is empty, so paths may go round it.
	/// </summary>
	public bool CheckLine (Point a, Point b) {
		int idA = _Matrix [a.x] [a.y];
		int idB = _Matrix [b.x] [b.y];
		_Matrix [a.x] [a.y] = 0;
		_Matrix [b.x] [b.y] = 0;
		bool found = false;
		for (int j = 0; j <= _Cot + 1 && !found; j++)
			found = IsEmpty (a.x, a.y, a.x, j) && IsEmpty (a.x, j, b.x, j) && IsEmpty (b.x, j, b.x, b.y);
		for (int i = 0; i <= _Hang + 1 && !found; i++)
			found = IsEmpty (a.x, a.y, i, a.y) && IsEmpty (i, a.y, i, b.y) && IsEmpty (i, b.y, b.x, b.y);
		_Matrix [a.x] [a.y] = idA;
		_Matrix [b.x] [b.y] = idB;
		return found;
	}
	bool IsEmpty (int x1, int y1, int x2, int y2) {
		for (int i = Mathf.Min (x1, x2); i <= Mathf.Max (x1, x2); i++)
			for (int j = Mathf.Min (y1, y2); j <= Mathf.Max (y1, y2); j++)
				if (_Matrix [i] [j] != 0)
					return false;
		return true;
	}

	/// <summary>
	/// Shows the first pair that can be joined; nothing when there is none.
	/// </summary>
	public void CheckSameID () {
		foreach (Point a in _Blocks)
			foreach (Point b in _Blocks)
				if (a != b && a._ID == b._ID && CheckLine (a, b)) {
					a.Block.GetComponent<Animator> ().SetInteger ("state", 2);
					b.Block.GetComponent<Animator> ().SetInteger ("state", 2);
					return;
				}
	}

	/// <summary>
	/// Fills every cell with shuffled pairs of IDs 1..N, N being the block prefabs after Pool[0].
	/// </summary>
	public void StartNewLevel () {
		int n = PoolPlayer.current.Pool.Length - 1;
		List<int> ids = new List<int> ();
		for (int k = 0; k < _Hang * _Cot; k++)
			ids.Add (k / 2 % n + 1);
		for (int i = 1; i <= _Hang; i++)
			for (int j = 1; j <= _Cot; j++) {
				int r = Random.Range (0, ids.Count);
				_Matrix [i] [j] = ids [r];
				ids.RemoveAt (r);
			}
		_CountAllAnimal = _Hang * _Cot;
		_currentTime = 0;
		ShowBlocks ();
	}

	/// <summary>
	/// Lays a pooled block on each filled cell of _Matrix, the old ones returned to the pool first.
	/// </summary>
	void ShowBlocks () {
		foreach (Point p in _Blocks)
			p.Block.SetActive (false);
		_Blocks.Clear ();
		_Selected = null;
		for (int i = 1; i <= _Hang; i++)
			for (int j = 1; j <= _Cot; j++)
				if (_Matrix [i] [j] != 0) {
					Point p = new Point (i, j);
					p._ID = _Matrix [i] [j];
					p.Block = PoolPlayer.current.GetPoolObject (p._ID);
					p.Block.transform.position = CellPosition (i, j);
					p.Block.SetActive (true);
					p.Block.GetComponent<Block> ().SetNormal ();
					_Blocks.Add (p);
				}
	}
	public Vector3 CellPosition (int i, int j) {
		return transform.position + new Vector3 (j - (_Cot + 1) / 2f, (_Hang + 1) / 2f - i, 0);
	}

	public void ChangeStyle (int level) {
		_BG.GetComponent<SpriteRenderer> ().sprite = _SpriteBG [(level - 1) % _SpriteBG.Length];
	}

	public void BonusHeart (int n) {
		_currentHeart.Add (n);
		SaveGame.current.SaveHeart ();
		EffectObject.Instance.EffectZoom (_HeartText);
		SetText (_HeartText, "" + _currentHeart.Get ());
	}

	public void ShowMessenger (string text, float time) {
		Vector3 cam = Camera.main.transform.position;
		TextAppear._ShowMeesergerText (text, new Vector3 (cam.x, cam.y, 1f), TextAppear._COLORGREEN_YE, TextAppear._MOVE_UP, time);
	}

	/// <summary>
	/// The pause panel shows until the next press.
	/// </summary>
	public void ShowPauseGame () {
		_stateGamePlay = _STATE_GAME_PLAY.Pause;
		_PauseGame.SetActive (true);
	}

	public void ShowPopUpNewGame () {
		_stateGamePlay = _STATE_GAME_PLAY.PopUp;
		_BGPopUpNewGame.SetActive (true);
	}

	public void SetText (GameObject obj, string text) {
		tk2dTextMesh textMesh = obj.GetComponent<tk2dTextMesh> ();
		textMesh.text = text;
		textMesh.Commit ();
	}
}
