/*
 * Runs a timed match. FixedUpdate counts the clock down, and Update shows the remaining time or,
 * after full time, the result. Goal triggers report scores by the "goal" message. The reset_ball
 * coroutine puts the ball back at its start and calls reset on the ai_manager of the same object.
 * After full time, a Kick press starts a fresh game through that same coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class game : MonoBehaviour 
{
    public ball _ball;
    public Transform _ball_start;

    public RectTransform _text_goals_t;
    private Text _text_goals;

    public RectTransform _text_time_t;
    private Text _text_time;

    private float _game_time;
    /// <summary>
    /// Real seconds of physics time; update_time_text rescales them so the display runs from 90
    /// down to 0.
    /// </summary>
    private float _MAX_TIME=90.0f*3.0f; // ahh, magic numbers...

    private bool _game_ended;

    private int[] _goals = new int[2];

	// Use this for initialization
	void Start () 
	{
        _text_goals=_text_goals_t.GetComponent<Text>();
        _text_time=_text_time_t.GetComponent<Text>();

        start_new_game();
	}
	
	// Update is called once per frame
	void Update () 
	{
        // The clock can end slightly below zero, so ending tests <= rather than equality.
        if(_game_time <= 0.0f)
		{
            _game_ended=true;
		}

        if(_game_ended == true)
        {
            update_result_text();
        }
        else
        {
            update_time_text();
        }
	}

    void FixedUpdate() 
    {
        if(_game_ended == true)
        {
            if(Input.GetButtonDown("Kick"))
            {
                // The game has already ended when the coroutine starts, and it is still ended
                // after the wait, so this path restarts the match.
                StartCoroutine(reset_ball());
            }
        }
        else
        {
            _game_time-=Time.fixedDeltaTime;
        }
    }

    void start_new_game()
    {
        _goals[0]=_goals[1]=0;
        update_goal_text();

        update_time_text();
        _game_time=_MAX_TIME;

        update_goal_text();

        _game_ended=false;
    }

    private IEnumerator reset_ball()
    {
        bool ended_before=_game_ended;
        // The ball stays where it is for one second before being repositioned.
        yield return new WaitForSeconds(1.0f);

        // a new game only after a kick at full time, not when the clock ran out during a goal's pause
        if(_game_ended==true && ended_before==true)
        {
            start_new_game();
        }
        
        // Velocity is cleared before the move, or the ball would keep drifting from the start
        // point.
        _ball.rigidbody2D.velocity=Vector2.zero;
        _ball.transform.localPosition=_ball_start.transform.localPosition;

        this.GetComponent<ai_manager>().reset();
    }

    void goal(int position)
    {
        // Goals after full time are not counted.
        if(_game_ended==false)
        {
            // A goal at position 0 credits index 1; update_result_text treats index 1 as the
            // player's team.
            _goals[1-position]++;
            update_goal_text();

            StartCoroutine(reset_ball());
        }
    }

    void update_result_text()
    {
        _text_time.text="Game Over";

        if(_goals[0] == _goals[1])
        {
            _text_goals.text="No team won!";
        }
        else if(_goals[0] > _goals[1])
        {
            _text_goals.text="Your team lost!";
        }
        else if(_goals[0] <_goals[1])
        {
            _text_goals.text="Your team won!";
        }
    }

    void update_goal_text()
    {
        _text_goals.text=_goals[0]+" - "+_goals[1];
    }

    void update_time_text()
    {
        // Maps 270..0 onto 90..0; with 135 left, 90+(0-90)*((135-270)/(0-270)) gives 45.
        float t=map_time(_game_time, _MAX_TIME, 0.0f, 90.0f, 0.0f);

        _text_time.text=t.ToString("00.00");
    }
    
    float map_time(float t, float a, float b, float c, float d)
    {
        /* map value front old scope to new one
        old scope: <a,b>
        new scope: <c,d>

        t: old value
        returns: new value
        */
        return c+(d-c)*((t-a)/(b-a));
    }
}
