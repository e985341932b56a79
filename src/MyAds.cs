/*
 * Shows a panel of cross-promoted games read from a remote text list and grants a one-time heart
 * bonus for launching one that is installed. LoadAds fetches and parses the list, fills the first
 * list children with names and bonus labels, starts an icon download for each entry and reads each
 * entry's saved claim flag from PlayerPrefs. Update retries the fetch every two seconds while no
 * entry is loaded and re-requests missing icons on the same interval. It also toggles the video
 * button from AdsAll's availability and sends each released tap through CheckTouchDown to
 * checkGameObject. The claim flag, once set by CheckAppInstall, persists until ReSetDatabase
 * clears it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One parsed list entry; _StateSave is the persisted claim flag, 0 while the bonus is still
/// available and 1 after it has been granted.
/// </summary>
public class ClassMyAds
{
	public string _dbName;
	public string _link;
	public  int Bonus;
	public string _LinkImage;
	public string _Name;
	public string _PackName;
	public int _StateSave;
}

public class MyAds : MonoBehaviour {
	/// <summary>
	/// Field positions inside one comma-separated record; position 0 is never read, and a record
	/// needs at least seven fields because _LINKIMAGE is 6.
	/// </summary>
	public  static int _DBNAME=1;
	public  static int _NAME=2; 
	public  static int _LINK=3;
	public  static int _PACK=4; 
	public  static int _BONUS=5;
	public  static int _LINKIMAGE=6; 
	public  string Parse;
	public string[] StringGame;
	private string url = "https://ads.example/games.txt";
	public  ClassMyAds[] MyAdsClass;
	public Sprite[] _SpriteAdsGame;
	/// <summary>
	/// Count of valid entries, which fill MyAdsClass and list children 0 to _numberAds-1 with no
	/// gaps.
	/// </summary>
	public int _numberAds = 0;
	public bool _IsIOS=false;
	/// <summary>
	/// Number of entries whose icon sprite has finished downloading; Update keeps retrying while
	/// this differs from _numberAds.
	/// </summary>
	public int _numAdsLoaded=0;
	public GameObject _ListGame;
	public GameObject FBShare;
	GameObject selected;
	/// <summary>
	/// One-slot buffer for the non-allocating overlap query, so a tap resolves to at most one
	/// collider.
	/// </summary>
	Collider2D[] hit = new Collider2D[1];
	public GameObject GameObjectVideoAds;
	public static MyAds instance;
	public static float _timeRefesh=0f;
	public static float _timeRefeshVideoAds=0f;
	public static MyAds GetInstance()
	{
		if (instance == null)
			instance = FindObjectOfType<MyAds>();
		return instance;
	}
	void Awake()
	{
		GetInstance();
	}
	// Use this for initialization
	void Start () 
	{
		_timeRefesh=0f;
		_numAdsLoaded=0;
		_IsIOS=false;
		if(_IsIOS)
		{
			SetforIOS();
		}
		InitAds();
		AdsAll.Instance.RequestVideo ();
	}
	void SetforIOS()
	{
		transform.Find("Tile").GetComponent<tk2dTextMesh>().text="Let play more game!";
		for(int i=0;i<transform.GetChild(0).transform.childCount;i++)
		{
			transform.GetChild(0).transform.GetChild(i).GetComponent<BoxCollider2D>().size=new Vector2(15,1f);
			transform.GetChild(0).transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
			transform.GetChild(0).transform.GetChild(i).transform.Find("name").localPosition=new Vector3(transform.GetChild(0).transform.GetChild(i).transform.Find("name").localPosition.x,	0f,
			                                                                                              transform.GetChild(0).transform.GetChild(i).transform.Find("name").localPosition.z);
			transform.GetChild(0).transform.GetChild(i).transform.Find("Check").localPosition=new Vector3(4.8f, 	0f,
																																transform.GetChild(0).transform.GetChild(i).transform.Find("Check").localPosition.z);
		}
	}
	// Update is called once per frame
	void Update () {
		_timeRefeshVideoAds+=Time.deltaTime;

		// Nothing here resets the counter, so after the first 1.5 seconds this check repeats every
		// frame, re-requesting a video while none is ready.
		if(_timeRefeshVideoAds>=1.5f)
		{
			if(AdsAll.Instance.CheckVideoAvailable())
			{
				GameObjectVideoAds.SetActive(true);
			}
			else
			{
				GameObjectVideoAds.SetActive(false);
				AdsAll.Instance.RequestVideo();
			}
		}
		// No entries were parsed: every two seconds show a connection hint and fetch the whole
		// list again.
		if(_numberAds==0)
		{
			_timeRefesh+=Time.deltaTime;
			if(_timeRefesh>=2f)
			{
				TextAppear._ShowMeesergerText("Connect Internet to get free Hearts",this.transform.position,TextAppear._COLORRED,TextAppear._MOVE_UP,1f);
				InitAds();
				_timeRefesh=0f;
			}
		}
		else
		{
			if(_numAdsLoaded!=_numberAds)
			{
				_timeRefesh+=Time.deltaTime;
				if(_timeRefesh>=2f)
				{
					_timeRefesh=0f;
					// Restarting every index costs little for finished entries, because
					// LoadIndexAdsAtFirstGame only reassigns a sprite that is already stored.
					for(int i=0;i<_numberAds;i++)
					{
						StartCoroutine(LoadIndexAdsAtFirstGame(i));
					}
					// Counts only sprites already stored; the downloads just started have not
					// completed yet, so they are counted on a later pass.
					checkAdsLoaded();
				}
			}
		}
		CheckTouchDown();
	}
	public void checkGameObject(GameObject selected)
	{
		if(!selected) return;
		// Child i is the entry's main button and opens its store link; its first child is the
		// bonus button that tries to launch the installed game. Index i matches MyAdsClass because
		// entries are packed from child 0.
		for(int i=0;i<_ListGame.transform.childCount;i++)
		{
			if(selected==_ListGame.transform.GetChild(i).gameObject)
			{
				Application.OpenURL(MyAdsClass[i]._link);
				break;
			}
			if(selected==_ListGame.transform.GetChild(i).GetChild(0).gameObject)
			{
				CheckAppInstall(i);
				break;
			}
		}
		// These name checks run even after a list match; they handle the video and close buttons.
		if(selected.transform.name.CompareTo("AdsVideo")==0)
		{
			GameObjectVideoAds.SetActive(false);
			AdsAll.Instance.ShowVideo();
		}
		if(selected.transform.name.CompareTo("IconCloseMyAds")==0)
		{
			gameObject.SetActive(false);
		}
	}
	public void CheckTouchDown()
	{
		if(Input.GetMouseButtonUp(0))
		{
			Vector2 target_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A miss keeps the previous selection, which is null here because it is cleared after
			// every handled release.
			selected = (Physics2D.OverlapPointNonAlloc(target_pos,hit)>=1) ? hit[0].gameObject : selected;
			checkGameObject(selected);
			if(selected)
			{
				selected=null;
			}
		}
	}
	public void checkAdsLoaded()
	{
		_numAdsLoaded=0;
		for(int i=0;i<_numberAds;i++)
		{
			if(_SpriteAdsGame[i]!=null)
			{
				_numAdsLoaded++;
			}
		}
	}
	public void InitAds()
	{
		StartCoroutine(LoadAds());
	}
	IEnumerator LoadAds()
	{ 
		// Reset before the request so Update sees zero entries until parsing succeeds.
		_numberAds=0;
		WWW www = new WWW(url);
		yield return www;
		if(string.IsNullOrEmpty(www.error)) 
		{   
			
			Parse =www.text;
			
			// Example: the text "*0,db,Game,link,pkg,5,img" splits into an empty head and one
			// record, so count = min(1, child count) = 1. The record has 7 fields and bonus 5, so
			// child 0 shows "Game" and "+ 5 Heart". Text before the first '*' is ignored.
			StringGame = Parse.Split('*');
			// Records beyond the number of list children are dropped.
			int count = Mathf.Min(StringGame.Length - 1, _ListGame.transform.childCount);
			MyAdsClass = new ClassMyAds[count];
			_SpriteAdsGame=new Sprite[count];
			for( int j=0;j<count;j++)
			{
				string[] strItem = StringGame[j+1].Split(',');
				int bonus;
				// Short records and records with a non-numeric bonus are skipped without using a
				// slot, so later valid records move down; MyAdsClass and sprite slots past
				// _numberAds stay null.
				if(strItem.Length <= _LINKIMAGE || !int.TryParse(strItem[_BONUS], out bonus))
				{
					continue;
				}
				int i = _numberAds;
				_numberAds++;
				_ListGame.transform.GetChild(i).gameObject.SetActive(true);
				MyAdsClass[i]=new ClassMyAds();
				MyAdsClass[i]._dbName=strItem[_DBNAME];
				MyAdsClass[i]._Name=strItem[_NAME];
				MyAdsClass[i]._link= strItem[_LINK];
				MyAdsClass[i]._PackName= strItem[_PACK];
				MyAdsClass[i].Bonus= bonus;
				_ListGame.transform.GetChild(i).GetChild(2).GetComponent<tk2dTextMesh>().text=MyAdsClass[i]._Name;
				_ListGame.transform.GetChild(i).GetChild(2).GetComponent<tk2dTextMesh>().Commit();
				_ListGame.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text="+ "+MyAdsClass[i].Bonus+" Heart";
				_ListGame.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().Commit();
				// Trimmed so whitespace or a line break after the last field does not end up in
				// the image URL.
				MyAdsClass[i]._LinkImage=strItem[_LINKIMAGE].Trim();
				StartCoroutine(LoadIndexAdsAtFirstGame(i));
				LoadRecord(i);
			}
			// Hides the unused children so they show nothing and take no taps.
			for(int i=_numberAds;i<_ListGame.transform.childCount;i++)
			{
				_ListGame.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		else
		{   
			Debug.Log("LOAD MY ADS FAIL: ="+url+" "+www.text);
			for(int i=_numberAds;i<_ListGame.transform.childCount;i++)
			{
				_ListGame.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	public IEnumerator LoadIndexAdsAtFirstGame(int index)
	{ 
		// Downloads only when the slot is empty; otherwise it just reassigns the stored sprite to
		// the child's renderer.
		if(_SpriteAdsGame[index]==null)
		{
			WWW wwwTexture = new WWW(MyAdsClass[index]._LinkImage);
			yield return wwwTexture;
			// LoadImageIntoTexture replaces this texture's size and format with the downloaded
			// image's; the sprite then uses a 72 by 72 pixel rect, a centered pivot and 100 pixels
			// per unit.
			Texture2D t = new Texture2D(72, 72, TextureFormat.DXT1, false);
			wwwTexture.LoadImageIntoTexture(t);
			_SpriteAdsGame[index] = Sprite.Create(t, new Rect(0, 0, 72, 72), new Vector2(0.5f, 0.5f), 100);
			_ListGame.transform.GetChild(index).GetComponent<SpriteRenderer>().sprite =   _SpriteAdsGame[index];
		}
		else
		{
			_ListGame.transform.GetChild(index).GetComponent<SpriteRenderer>().sprite = _SpriteAdsGame[index];
		}
	}
	
	public void LoadRecord (int index)
	{
		// PlayerPrefs returns 0 for a missing key, so an entry that was never claimed starts as
		// unclaimed.
		MyAdsClass[index]._StateSave=PlayerPrefs.GetInt(MyAdsClass[index]._dbName);
	}
	public void SaveRecord (int index)
	{
		PlayerPrefs.SetInt (MyAdsClass[index]._dbName,MyAdsClass[index]._StateSave);
	}
	
	
	public void Show()
	{
		gameObject.SetActive(true);
		// Centers the panel on the camera at z = 1, as GetCameraPosition does with an optional
		// vertical offset.
		gameObject.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,1f);
	}
	public	void	Hide()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Android-only lookup through JNI. No launch intent, or an exception from the lookup, shows the
	/// "not installed" message. The Java references are disposed at the end.
	/// </summary>
	public void CheckAppInstall(int id)
	{
		bool error=false;
		string packageName=MyAdsClass[id]._PackName;
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent=null;
		try{
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",packageName);
		}
		catch(System.Exception)
		{
			error=true;
		}
		if(error==true || launchIntent==null)
		{
			TextAppear._ShowMeesergerText("You must installed this game!",this.transform.position,TextAppear._COLOR_RED_YE,TextAppear._MOVE_BLIND,4f);
		}
		else
		{
			ca.Call("startActivity",launchIntent);
			// The bonus is granted only after the launch call and only while the saved flag is 0;
			// the flag is saved before BonusHeart so the claim persists.
			if(MyAdsClass[id]._StateSave == 0)
			{
				MyAdsClass[id]._StateSave=1;
				SaveRecord(id);
				PlayGame.current.BonusHeart(MyAdsClass[id].Bonus);
			}
			else
			{
				TextAppear._ShowMeesergerText("Thank you, but you got it before!",this.transform.position,TextAppear._COLORRED,TextAppear._MOVE_BLIND,6f);
			}
		}
		
		up.Dispose();
		ca .Dispose();
		packageManager.Dispose();
		if(launchIntent!=null)
		{
			launchIntent.Dispose();
		}
	}
	/// <summary>
	/// Clears every loaded entry's claim flag in memory and in PlayerPrefs, so each bonus can be
	/// claimed again.
	/// </summary>
	public void ReSetDatabase()
	{
		for(int i=0;i<_numberAds;i++)
		{
			MyAdsClass[i]._StateSave=0;
			SaveRecord(i);
		}
	}
	public Vector3 GetCameraPosition(float y=0f)
	{
		return new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y+y,1f);
	}
}
