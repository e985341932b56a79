/*
 * Pooled floating message text. _ShowMeesergerText takes pool object 0 and calls SetUp for colors,
 * position, motion and lifetime, then activates it. OnEnable lifts the text one unit and schedules
 * the motion window and its own deactivation, and OnDisable cancels whatever is still pending.
 */
using UnityEngine;

public class TextAppear : MonoBehaviour {
	public Transform _transform;
	/// <summary>
	/// Color pairs for SetUp; a value that matches none of them keeps the mesh's previous colors.
	/// </summary>
	public  static int _COLOR_RED_YE=0;
	public  static int _COLORGREEN_YE=1;
	public  static int _COLORGREY_YE=2;
	public  static int _COLORBLUE_CYAN=3;
	public  static int _COLORWHITE_BLACK=4;
	public  static int _COLORRED=5;
	public  static int _MOVE_STAND=0;
	public  static int _MOVE_UP=1;
	public  static int _MOVE_BLIND=2;
	
	public bool ActiveMove = false;
	tk2dTextMesh textMesh=null;
	public int Typemove;
	public float _Time=1f;
	public float timeblind=0f;
	void Awake()
	{
		textMesh=GetComponent<tk2dTextMesh>();
	}
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
		if(Typemove == _MOVE_STAND)
		{
		}
		else  if(Typemove == _MOVE_BLIND)
		{
			timeblind+=Time.deltaTime;
			// Blinking cycle: the text is visible for the first second, hidden from 1 to 1.3
			// seconds, then the timer restarts, giving a period of about 1.3 seconds.
			if(timeblind >= 1f && timeblind <= 1.3f)
			{
				GetComponent<MeshRenderer>().enabled=false;
			}
			else  if(timeblind >= 1.3f)
			{
				timeblind=0f;
				GetComponent<MeshRenderer>().enabled=true;
			}
		}
		else  if(Typemove == _MOVE_UP && ActiveMove)
		{
			// Rises 1.5 units per second only between 0.2 and 0.5 seconds after enabling, about
			// 0.45 units in all.
			transform.position = new Vector3(transform.position.x,transform.position.y + 1.5f*Time.deltaTime,1f);
		}
	}
	
	public void SetUp(Vector3 pos,string s,int typecolor,int typemove=0,float time=1f)
	{
		GetComponent<MeshRenderer>().enabled=true;
		Typemove = typemove;
		_Time = time;
		transform.position=pos;
		textMesh.text=s;
		if(typecolor == _COLOR_RED_YE)
		{
			textMesh.color=Color.red;
			textMesh.color2=Color.yellow;
		}
		else if(typecolor == _COLORGREEN_YE)
		{
			textMesh.color=Color.green;
			textMesh.color2=Color.yellow;
		}
		else if(typecolor == _COLORGREY_YE)
		{
			textMesh.color=Color.grey;
			textMesh.color2=Color.yellow;
		}
		else if(typecolor == _COLORBLUE_CYAN)
		{
			textMesh.color=Color.blue;
			textMesh.color2=Color.cyan;
		}
		else if(typecolor == _COLORWHITE_BLACK)
		{
			textMesh.color=Color.white;
			textMesh.color2=Color.black;
		}
		else if(typecolor == _COLORRED)
		{
			textMesh.color=Color.red;
			textMesh.color2=Color.red;
		}
		textMesh.Commit();
	}
	public static void  _ShowMeesergerText(string text,Vector3 pos,int color,int typemove,float time)
	{
		GameObject obj = PoolPlayer.current.GetPoolObject(0);
		// SetUp must run before SetActive, since OnEnable schedules the deactivation from _Time.
		obj.GetComponent<TextAppear>().SetUp(pos,text,color,typemove,time);
		obj.SetActive(true);
	}
	public void SetActiveMove()
	{
		if(Typemove==_MOVE_UP)
		{
			ActiveMove=true;
		}
	}
	public void  SetDisActiveMove()
	{
		ActiveMove=false;
	}
	void OnEnable()
	{
		ActiveMove=false;
		transform.position = new Vector3(transform.position.x,transform.position.y + 1f,1f);
		Invoke("SetActiveMove",0.2f);
		Invoke("SetDisActiveMove",0.5f);
		Invoke("Destroy",_Time);
	}
	void Destroy()
	{
		gameObject.SetActive(false);
	}
	void  OnDisable()
	{
		CancelInvoke();
	}
	/// <summary>
	/// Caches base.transform on first use; this member hides the inherited one.
	/// </summary>
	public Transform transform {
		get {
			if( !_transform)
			{
				_transform=base.transform;
			}
			return _transform;
		}
	}
}
