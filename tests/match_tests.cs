using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test runs the example's own scenes through the stand-in engine's frame loop; the engine's state is
// shared, so the tests stay in this one class and run one after the other.
public class match_tests
{
    static snowman player { get { return program._team_r[0]; } }

    static void start_match()
    {
        program.register_levels();
        Application.LoadLevel(1);
    }

    static void run(float seconds, float horizontal=0, float vertical=0, bool kick=false)
    {
        program.run(seconds, horizontal, vertical, kick);
    }

    static void place(Component c, float x, float y)
    {
        c.transform.localPosition=new Vector3(x, y, 0);
    }

    static float speed(Vector2 v)
    {
        return (float)Math.Sqrt(v.x*v.x+v.y*v.y);
    }

    [Fact]
    public void title_screen_loads_the_match_after_three_seconds()
    {
        program.register_levels();
        Application.LoadLevel(0);
        // This is 149 frames; the 150th, below, is the one where the level changes, and since the
        // change waits for that frame's end, the match's clock shows only after one more frame.
        run(2.98f);
        Assert.Equal(0, Application.loadedLevel);

        run(0.02f);
        Assert.Equal(1, Application.loadedLevel);
        run(0.02f);
        Assert.Equal("89.99", program._text_time.text);
    }

    [Fact]
    public void clock_counts_down_from_90_over_270_seconds()
    {
        start_match();
        run(0.02f);
        Assert.Equal("0 - 0", program._text_goals.text);
        Assert.Equal("89.99", program._text_time.text);

        // half the match gone shows 45, give or take the clock's rounding
        run(134.98f);
        Assert.InRange(float.Parse(program._text_time.text), 44.98f, 45.02f);
    }

    [Fact]
    public void a_goal_scores_once_and_the_kick_off_follows_a_second_later()
    {
        start_match();
        snowman[] snowmen=program._team_r.Concat(program._team_b).ToArray();
        Vector3[] starts=snowmen.Select(s => s.transform.localPosition).ToArray();
        run(0.5f);

        place(program._ball, 9.0f, 0.0f);
        program._ball.rigidbody2D.velocity=new Vector2(2, 0);
        run(0.02f);
        // Goal 0 at x 10 is the one red attacks, and a red goal raises the second number, which
        // the full-time test below also reads as the player's team.
        Assert.Equal("0 - 1", program._text_goals.text);

        // the ball stays in the goal until the kick-off
        int frames=1;
        // frames starts at 1 for the scoring frame and counts until the ball is back at the
        // origin, where _ball_start was made; 0.98 to 1.04 seconds is 49 to 52 frames.
        for(; program._ball.transform.localPosition.x != 0.0f && frames < 60; frames++)
        {
            run(0.02f);
        }
        Assert.InRange(frames*0.02f, 0.98f, 1.04f);
        Assert.Equal("0 - 1", program._text_goals.text);
        Assert.Equal(0.0f, speed(program._ball.rigidbody2D.velocity));
        Assert.Equal(starts, snowmen.Select(s => s.transform.localPosition).ToArray());

        place(program._ball, -9.0f, 0.0f);
        // At x -9 the ball is one unit from goal 1 at -10, inside 1.25, so blue scores into the
        // goal red defends.
        run(1.1f);
        Assert.Equal("1 - 1", program._text_goals.text);
        // goal 0 is open again since the ball left it
        place(program._ball, 9.0f, 0.0f);
        run(0.02f);
        Assert.Equal("1 - 2", program._text_goals.text);
    }

    [Fact]
    public void full_time_shows_the_result_and_kick_starts_a_new_match()
    {
        start_match();
        string goals="";
        for(int frames=0; program._text_time.text != "Game Over"; frames++)
        {
            // 270 seconds is 13500 frames; the bound only stops a clock that never reaches full
            // time.
            Assert.InRange(frames, 0, 13502);
            goals=program._text_goals.text;
            run(0.02f);
        }
        int[] score=goals.Split(" - ").Select(int.Parse).ToArray();
        string result=(score[0] == score[1]) ? "No team won!" : (score[0] > score[1]) ? "Your team lost!" : "Your team won!";
        Assert.Equal(result, program._text_goals.text);

        // no goal counts after full time
        place(program._ball, 9.0f, 0.0f);
        run(0.1f);
        Assert.Equal(result, program._text_goals.text);

        run(0.02f, 0, 0, true);
        run(0.9f);
        Assert.Equal("Game Over", program._text_time.text);
        run(0.2f);
        Assert.Equal("0 - 0", program._text_goals.text);
        Assert.InRange(float.Parse(program._text_time.text), 89.9f, 90.0f);
        Assert.Equal(0.0f, program._ball.transform.localPosition.x);
    }

    [Fact]
    public void the_player_moves_with_the_axes_and_kicks_the_ball_it_touches()
    {
        start_match();
        AudioSource audio=program._ball.audio;
        run(0.2f, 1, 0);
        // Ten frames at full right axis move the player 0.4 units from its start at -3.
        Assert.Equal(-2.6f, player.transform.localPosition.x, 3);

        // no ball near
        run(0.02f, 1, 0, true);
        Assert.Equal(0.0f, speed(program._ball.rigidbody2D.velocity));
        Assert.Empty(audio.played);

        place(player, -0.5f, 0.0f);
        // At -0.5 the player's centre is 0.5 from the ball at the origin, under the 0.75 that
        // makes a contact; two frames pass before the kick is pressed.
        run(0.04f);
        run(0.02f, 1, 0, true);
        Assert.True(program._ball.rigidbody2D.velocity.x > 3.0f);
        Assert.Equal(0.0f, program._ball.rigidbody2D.velocity.y);
        Assert.Single(audio.played);

        // no second kick within a second, though the player still holds its ball reference
        run(0.1f, 1, 0);
        run(0.02f, 1, 0, true);
        Assert.True(player.has_ball());
        Assert.Single(audio.played);
    }

    [Fact]
    public void touching_the_ball_owns_it_and_leaving_loses_it()
    {
        start_match();
        place(player, -0.5f, 0.0f);
        run(0.06f);
        Assert.Equal(player.transform, program._ball._owner);
        Assert.True(player.has_ball());

        place(player, -3.0f, 0.0f);
        run(0.02f);
        Assert.Null(program._ball._owner);
        run(0.24f);
        // has_ball outlasts the owner reference: still true 13 frames after leaving, false by 17.
        Assert.True(player.has_ball());
        run(0.08f);
        Assert.False(player.has_ball());
    }

    [Fact]
    public void computer_snowmen_run_to_the_ball_and_shoot_at_the_enemy_goal()
    {
        start_match();
        run(0.02f);
        // the nearest computer snowman of each team runs to the ball at the centre
        Assert.Equal(-2.0f, program._team_b[0].rigidbody2D.velocity.x, 3);
        Vector2 red=program._team_r[1].rigidbody2D.velocity;
        Assert.Equal(-0.6f, red.y/red.x, 3);
        Assert.True(red.x > 0.0f);
        Assert.Equal(0.0f, speed(player.rigidbody2D.velocity));

        // holding the ball with no team-mate ahead
        place(program._ball, 6.0f, 0.0f);
        place(program._team_r[1], 6.0f, 0.0f);
        run(0.06f);
        Assert.True(program._ball.rigidbody2D.velocity.x > 3.0f);
        Assert.Equal(-3.0f, player.transform.localPosition.x);
    }

    [Fact]
    public void a_team_mate_ahead_further_than_ten_units_gets_a_slow_shot()
    {
        start_match();
        place(program._ball, -5.0f, 0.0f);
        place(program._team_r[1], -5.0f, 0.0f);
        // This team-mate stands 11 units ahead of the ball, past the ten of the test's name.
        place(program._team_r[2], 6.0f, 0.0f);
        place(player, -8.0f, 0.0f);
        run(0.06f);
        // a full shot gives the ball about 4 units a second
        float slow=speed(program._ball.rigidbody2D.velocity);
        Assert.InRange(slow, 0.9f, 1.6f);
        Assert.True(program._ball.rigidbody2D.velocity.x > 0.0f);
    }

    [Fact]
    public void a_snowman_faces_its_way_and_walks_while_moving()
    {
        start_match();
        SpriteRenderer body=player._body.GetComponent<SpriteRenderer>();
        Sprite idle=body.sprite;
        run(0.02f);
        Assert.Same(idle, body.sprite);

        run(0.1f, 1, 0);
        Sprite walk=body.sprite;
        Assert.NotSame(idle, walk);
        // Moving toward +x sets the body's x scale to -1; moving toward -x, below, sets it to 1.
        Assert.Equal(-1.0f, player._body.localScale.x);
        Assert.NotEqual(0.0f, player._feet.localEulerAngles.z);
        run(0.2f, 1, 0);
        Assert.NotSame(walk, body.sprite);
        Assert.NotEqual(0.0f, player._body.localPosition.y);

        run(0.02f, -1, 0);
        Assert.Equal(1.0f, player._body.localScale.x);
        run(0.02f);
        Assert.Same(idle, body.sprite);
    }
}
