/*
 * Tracks ball possession by contact: while a "Ballplayer" object touches the ball it is told to
 * hold it and becomes the owner, and on separation it is told it lost the ball and ownership
 * clears. Kicks play a random clip.
 */
using UnityEngine;

public class ball : MonoBehaviour 
{
    public AudioClip[] _kick_sounds;

    public Transform _owner;

	// Use this for initialization
	void Start () 
	{
	    _owner = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ballplayer"))
        {
            collision.gameObject.SendMessage("set_ball", this.gameObject);
            _owner = collision.gameObject.transform;
        }
	}

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ballplayer"))
        {
            collision.gameObject.SendMessage("lost_ball");
	        _owner = null;
        }
	}

    public void kicked()
    {
        // Range with int bounds excludes the maximum, so the index runs from 0 to Length-1.
        this.audio.PlayOneShot(_kick_sounds[UnityEngine.Random.Range(0, _kick_sounds.Length)]);
    }
}
