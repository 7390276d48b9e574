/*
 * Drives one snowman, steered by the human or by ai_manager messages. Update animates the bobbing
 * body, spinning feet, walk frames and facing from the rigidbody velocity. The ball calls set_ball
 * and lost_ball. The move, shoot and pass methods set the velocity, and kick turns that velocity
 * into force on the ball, with a one-second cooldown.
 */
using UnityEngine;
using System.Collections;

public class snowman : MonoBehaviour 
{
    public bool _is_player;
    public Transform _enemy_goal;
    public Transform _own_goal;
    public Transform _body;
    public Transform _feet;
	
    public float _speed=2.0f;
	public float _kick_force=2000.0f;
	
	private Vector3 _body_movement = new Vector3(0.0f, 0.0f, 0.0f);
	private float _body_movement_factor=0.003f;
	private float _body_movement_rand;
	
	private float _feet_speed=3.0f;
	
	private float _dir=1.0f;
	private Vector3 _dir_vec=new Vector3(1,1,1);
	private Vector2 _move = new Vector2(0,0);
	
	// ball
	private GameObject _ball;
	private bool _can_kick;
    private Vector3 _start_pos;

	// sprites
	public Sprite[] _walk_sprites;
	private int _walk_sprites_num;
	private int _walk_sprite_index;
	private float _walk_sprites_duration;
    private float _walk_sprites_duration_max=0.2f;

	private Sprite _idle_sprite;
	private SpriteRenderer _sprite_renderer;

	// Use this for initialization
	void Start () 
	{
        // reset returns the snowman to this position.
        _start_pos=this.transform.localPosition;

        _can_kick=true;

		// Each snowman gets its own bob frequency, so they do not bob in step.
		_body_movement_rand=Random.Range(5.0f, 15.0f);
		
		_sprite_renderer=_body.GetComponent<SpriteRenderer>();
		// Whatever sprite the renderer starts with becomes the idle sprite.
		_idle_sprite=_sprite_renderer.sprite; // init
		
		_walk_sprites_duration=_walk_sprites_duration_max;
		
		_walk_sprites_num=_walk_sprites.Length;
	}

    public void reset()
    {
        this.transform.localPosition=_start_pos;
    }
	
	// Update is called once per frame
	void Update () 
	{
		// rotate body
		if(rigidbody2D.velocity.x != 0.0f)
		{
			// Facing changes only with horizontal motion; at zero x speed the last facing, or one
			// set by set_dir, is kept.
			_dir=(rigidbody2D.velocity.x >= 0.0f) ? 1.0f : -1.0f;
		}
		
		_body_movement.Set(0.0f, Mathf.Sin(Time.timeSinceLevelLoad*_body_movement_rand) * _body_movement_factor, 0.0f);
		// The sine value is added as a step each frame, so the body drifts up and down around its
		// start.
		_body.transform.Translate(_body_movement);
		

		// rotate feet
		if(rigidbody2D.velocity.x > 0.2f || 
			rigidbody2D.velocity.x < -0.2f || 
			rigidbody2D.velocity.y > 0.2f || 
			rigidbody2D.velocity.y < -0.2f)
		{
			// Speed above 0.2 on either axis counts as walking.
			_feet.transform.Rotate(Vector3.forward, _feet_speed * -_dir % 360.0f);

			_walk_sprites_duration-=Time.deltaTime;
			if(_walk_sprites_duration <= 0.0f)
			{
				// Every 0.2 seconds of walking, the index advances and wraps to the first frame.
				_walk_sprite_index=(_walk_sprite_index+1) % _walk_sprites_num;
				_walk_sprites_duration=_walk_sprites_duration_max;
			}
			
			_sprite_renderer.sprite=_walk_sprites[_walk_sprite_index];
		}
		else
		{
			_sprite_renderer.sprite=_idle_sprite;
		}


		// fix scale
		if(_dir != 0.0f)
		{
			// A _dir of 1 gives x scale -1, mirroring the body.
			_dir_vec.Set(-_dir, 1, 1);
		}
		_body.transform.localScale=_dir_vec;
	}

	// ball method
	void kick(float force_factor=1.0f)
	{
		// Kicks during the cooldown or without a ball do nothing.
		if(_can_kick == false || _ball == null)
		{
			return;
		}
        // Force comes from the snowman's own velocity, so a standing kicker does not move the
        // ball; force_factor scales it.
        _ball.rigidbody2D.AddForce(rigidbody2D.velocity * _kick_force * force_factor);
        _ball.SendMessage("kicked");

		_can_kick=false;
		StartCoroutine(can_kick_wait());
	}

	public void set_ball(GameObject ball)
	{
		_ball=ball;
	}
	public void lost_ball()
	{
		// Clearing waits 0.3 seconds, so a kick right after contact ends still finds the ball.
		// While contact lasts, the ball calls set_ball every physics step, which restores it after
		// a pending clear.
		StartCoroutine(lost_ball_wait());
	}

	private IEnumerator lost_ball_wait()
	{
		yield return new WaitForSeconds(0.3f);

		_ball=null;
	}

	private IEnumerator can_kick_wait()
	{
		yield return new WaitForSeconds(1.0f);

		_can_kick=true;
	}

	// ai
	public bool has_ball()
	{
		return (_ball != null);
	}

	public Transform get_goal()
	{
		return _enemy_goal;
	}

	public void move_to_ball(Transform ball)
	{
		_move.Set(ball.transform.localPosition.x-this.transform.localPosition.x, ball.transform.localPosition.y-this.transform.localPosition.y);
		// Normalizing makes speed independent of distance; a zero offset stays zero, so the
		// snowman stops.
		_move.Normalize();
		_move*=_speed;

        rigidbody2D.velocity=_move;
	}

	public void move_to_goal()
	{
		_move.Set(_enemy_goal.transform.localPosition.x-this.transform.localPosition.x, _enemy_goal.transform.localPosition.y-this.transform.localPosition.y);
		_move.Normalize();
		_move*=_speed;
		
		rigidbody2D.velocity=_move;
	}

	public void move_to_own_goal()
	{
		_move.Set(_own_goal.transform.localPosition.x-this.transform.localPosition.x, _own_goal.transform.localPosition.y-this.transform.localPosition.y);
		_move.Normalize();
		// The snowman retreats at 70% of its normal speed.
		_move*=_speed*0.7f;
		
		rigidbody2D.velocity=_move;
	}

	public void shoot_at_goal(bool slow=false)
	{
		// Velocity is aimed at the goal first, so the kick, which uses that velocity, pushes the
		// ball goalward; slow kicks use 0.25 to 0.4 of full force.
		move_to_goal();

        if (_ball != null)
        {
		    kick(slow?Random.Range(0.25f, 0.4f):1.0f);
        }
	}

	public void pass_to_team(Transform team_member)
	{
		// The target's y is offset by up to 10 units either way, which can swing the pass
		// direction widely when the mate is close.
		_move.Set(team_member.transform.localPosition.x-this.transform.localPosition.x, team_member.transform.localPosition.y-this.transform.localPosition.y+Random.Range(-10.0f, 10.0f)); // add small random offset
		_move.Normalize();
		_move*=_speed;
		
		rigidbody2D.velocity=_move;

		kick(1.0f);
	}

	public void move_better_pos(ai_manager.move_data md)
	{
        if(md.team_owns_ball == true)
        {
            float dist_to_goal = Vector3.Distance(_enemy_goal.transform.localPosition, transform.localPosition);
            // Compares positions from the origin: goal (-8,0) and ball (-2,1) give 16, so the ball
            // counts as on the own side.
            bool ball_on_own_side=(Vector3.Dot(md.ball.transform.localPosition, _own_goal.transform.localPosition) > 0.0f);
		    // A snowman more than 6 units from the enemy goal, with the ball on its own side,
		    // pushes forward.
		    if(dist_to_goal > 6.0f && ball_on_own_side)
		    {
                move_to_goal();
		    }
            else
            {
                // move to team
                float dist_to_nearest_member = Vector3.Distance(md.nearest_player.transform.localPosition, transform.localPosition);
                // The nearest player's velocity, scaled, is treated as a point to head for:
                // velocity (1,0) times 10 gives (10,0).
                Vector2 new_dirs=(md.nearest_player.transform.gameObject.rigidbody2D.velocity);

                if(dist_to_nearest_member > 2.0f)
                {
                    new_dirs *= Random.Range(10.0f, 15.0f);
                }
                else
                {
                    new_dirs *= Random.Range(2.0f, 5.0f);
                }
                _move.Set(new_dirs.x - transform.localPosition.x, new_dirs.y-transform.localPosition.y);
                _move.Normalize();
		        _move*=_speed;
		
		        rigidbody2D.velocity=_move;
            }
        }
        else // enemy has ball
        {
            float dist_to_ball = Vector3.Distance(md.ball.transform.localPosition, transform.localPosition);
            float dist_to_own_goal = Vector3.Distance(_own_goal.transform.localPosition, transform.localPosition);

		    bool ball_on_own_side=(Vector3.Dot(md.ball.transform.localPosition, _own_goal.transform.localPosition) > 0.0f);

		    // Retreat when the ball is on the own side but more than 5 away; chase it when it is
		    // closer. Otherwise the velocity is left unchanged.
		    if(dist_to_own_goal > 7.0f && ball_on_own_side==true && dist_to_ball > 5.0f)
		    {
                move_to_own_goal();
		    }
            else if(dist_to_ball < 5.0f && ball_on_own_side==true)
            {
                move_to_ball(md.ball);
            }
        }
	}

	public void set_dir(float val)
	{
	    // ai_manager sets the red team's facing through this at start.
	    _dir=val;	
	}
}
