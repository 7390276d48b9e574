/*
 * Reports a ball entering the trigger as a goal, passing _position up the hierarchy. It then stays
 * closed until the ball leaves, so one entry counts once.
 */
using UnityEngine;

public class goal : MonoBehaviour 
{
    public int _position;
    private bool _open;

    // Use this for initialization
    void Start () 
    {
        _open=true;
    }

	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(_open == true)
        {
            if(coll.gameObject.tag.Equals("TheBall"))
            {
                SendMessageUpwards("goal", _position);
                _open=false;
            }
        }
    }
    
    void OnTriggerExit2D(Collider2D coll)
    {    
        if(coll.gameObject.tag.Equals("TheBall"))
        {
            _open=true;
        }
    }
}
