/*
 * Floating text label on a tk2d text mesh, shown for one second each time its GameObject is
 * enabled. Enabling lifts it by one unit, and it deactivates itself after a second. It drifts
 * upward only while Active is set, which SetActiveMove turns on and which is cleared after half a
 * second.
 */
using UnityEngine;

public class TextNew : MonoBehaviour {

    public bool Active;

    private tk2dTextMesh textMesh;
    private int score;
    public Transform _transform;
    void Awake()
    {
        textMesh = gameObject.GetComponent<tk2dTextMesh>();
    }

    void Start () {
    
	}
	
	void Update () {
        if (Active)
        {
            // Rises two units per second, with z pinned to 1.
            transform.position = new Vector3(transform.position.x, transform.position.y + 2 * Time.deltaTime, 1);
        }
	}

    public void SetUp(Vector3 pos, string s, int type)
    {
        transform.position = pos;
        textMesh.text = s;
        textMesh.Commit();
    }

    /// <summary>
    /// Types 1 to 5 pick both gradient colours; any other type keeps the previous colours.
    /// </summary>
    public void SetUpColor(Vector3 pos, string s, int type)
    {
        transform.position = pos;
        textMesh.text = s;
        if (type == 1)//white
        {
            textMesh.color = Color.white;
            textMesh.color2 = Color.white;
        }
        if (type == 2)//red
        {
            textMesh.color = Color.red;
            textMesh.color2 = Color.yellow;
        }
        else if (type == 3)//green
        {
            textMesh.color = Color.green;
            textMesh.color2 = Color.yellow;
        }
        else if (type == 4)//grey
        {
            textMesh.color = Color.grey;
            textMesh.color2 = Color.yellow;
        }
        else if (type == 5)//blue
        {
            textMesh.color = Color.blue;
            textMesh.color2 = Color.cyan;
        }
        
        textMesh.Commit();
    }

    void Destroy()
    {
        gameObject.SetActive(false);
    }

    public void SetActiveMove()
    {
        Active = true;
    }
    public void SetDisActiveMove()
    {
        Active = false;
    }
    void OnEnable()
    {
        // Reset here so that a reused label does not move before SetActiveMove is called.
        Active = false;
        transform.position = new Vector3(transform.position.x, transform.position.y + 1, 1);
        Invoke("SetDisActiveMove", 0.5f);
        Invoke("Destroy", 1.0f);        
    }

    void OnDisable()
    {
        // Cancels pending timers so that a reused label does not receive the previous stop or
        // deactivate call.
        CancelInvoke();
    }

    /// <summary>
    /// Caches the Transform on first use, hiding the base property within this class.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (!_transform)
            {
                _transform = base.transform;
            }
            return _transform;
        }
    }
}
