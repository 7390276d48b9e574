using UnityEngine;

public class player_movement : MonoBehaviour 
{
    public float _speed=2.0f;
	private Vector2 _move=new Vector2(0,0);

	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Reads input in FixedUpdate, so a quick Kick press between physics steps can be missed.
	/// </summary>
	void FixedUpdate () 
	{
		_move.Set(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		_move*=_speed;

		rigidbody2D.velocity=_move;

		if(Input.GetButtonDown("Kick"))
		{
			// The Kick axis value scales the kick force, which comes from the player's
			// velocity.
			this.gameObject.SendMessage("kick", Input.GetAxis("Kick"));
		}
	}
}
