using UnityEngine;

public class ai_manager : MonoBehaviour 
{
    /// <summary>
    /// Team arrays are iterated every frame; each entry must carry a snowman component.
    /// </summary>
    public Transform[] _team_r;
	public Transform[] _team_b;
	public Transform _ball;

	// Use this for initialization
	void Start () 
	{
        // Only the red team is turned to face right at start; blue keeps the snowman default.
        foreach(Transform p in _team_r)
        {
            snowman s=p.GetComponent<snowman>();
            s.set_dir(1);
        }
	}

	/// <summary>
	/// Passed by SendMessage to move_better_pos on every non-nearest computer player each frame.
	/// </summary>
	public struct move_data
	{
		public bool team_owns_ball;
		public Transform nearest_player;
		public Transform ball;
	};

	// Update is called once per frame
	void Update () 
	{
		update_teams(_team_b);
		update_teams(_team_r);
	}

	public void reset()
	{
        foreach(Transform p in _team_b)
        {
            snowman s=p.GetComponent<snowman>();
            s.reset();
        }
        foreach(Transform p in _team_r)
        {
            snowman s=p.GetComponent<snowman>();
            s.reset();
        }
    }

	/// <summary>
	/// Picks the computer player nearest the ball and lets it chase, pass or shoot; the rest of the
	/// team repositions. Human-controlled players are skipped for both roles.
	/// </summary>
	void update_teams(Transform[] team)
	{
        // check own ball
        bool owns_ball=false;
		
		float best_val=9999.0f;
		Transform best_val_tra=null;
		
		// find player, closest to ball
        foreach(Transform p in team)
		{
            // Ownership counts the human player too, so the team can own the ball even if the
            // nearest computer player does not.
            if(_ball.GetComponent<ball>()._owner == p)
            {
                owns_ball=true;
            }
            snowman s=p.GetComponent<snowman>();
			// The human player never becomes the chaser, but still counts for team ownership
			// above.
			if(s._is_player) continue;

			// choose player to move to ball
            float dst_to_ball = Vector3.Distance(_ball.transform.localPosition, p.localPosition);

            if(dst_to_ball < best_val)
			{
				best_val=dst_to_ball;
				best_val_tra=p;
			}
		}

		// send message to all players
		foreach(Transform p in team)
        {
			// send to nearest player
            if(best_val_tra == p)
			{
                snowman s=p.GetComponent<snowman>();

				// hat das man den ball?
				if(s.has_ball()==true)
				{
					// direction to goal
					Vector3 dir_to_goal = 
                    (s.get_goal().transform.localPosition-p.transform.localPosition);
					
					// distance to goal
                    float dst_to_goal = Vector3.Distance(p.transform.localPosition, s.get_goal().transform.localPosition);
					
					// Stays 999 when no teammate is ahead of the ball holder, which forces the
					// goal-shot branch.
					float best_team_val=999.0f;
					Transform t_best_val_tra=null;

					// find team man in front of him
                    foreach(Transform team_man in team)
					{
                        if(p == team_man)
						{
							// himself
						}
						else
						{
							// distance to team_man
                            float dst_to_team_man = Vector3.Distance(p.transform.localPosition, team_man.localPosition);
							if(dst_to_team_man < best_team_val)
							{
                                Vector3 dir_to_team_man = team_man.transform.localPosition-p.transform.localPosition;
								// A positive dot product means the teammate lies on the goal side
								// of the holder.
								float dot = Vector3.Dot(dir_to_goal, dir_to_team_man);
								if(dot > 0.0f)
								{
									best_team_val=dst_to_team_man;
									t_best_val_tra=team_man;
								}
							}
						}
					}
					
					// team-man too far away?
					if(dst_to_goal < best_team_val)
					{
                        // shoot at goal... I HAVE THE BALL!!! WOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOO \o/ \o/ \o/
						p.SendMessage("shoot_at_goal", false);
					}
					else if(best_team_val <= 10.0f)
					{
						// pass ball
						p.SendMessage("pass_to_team", t_best_val_tra);
					}
					else
					{
                        // Teammate ahead but further than 10 units and nearer than the goal: a
                        // slow shot is used instead of a pass.
                        p.SendMessage("shoot_at_goal", true);
					}
				}
				else
				{
                    // Nearest player without the ball chases it; when best_val_tra is null no
                    // player takes this path.
                    p.SendMessage("move_to_ball", _ball);
				}
			}
			else
			{
                snowman s=p.GetComponent<snowman>();
                if (s._is_player == false)
				{
					move_data md = new move_data();
					md.team_owns_ball=owns_ball;
					md.nearest_player=best_val_tra;
					md.ball=_ball;

                    p.SendMessage("move_better_pos", md);
				}
			}
		}
	}
}
