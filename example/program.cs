// The start: the host's part, in place of the engine's player and its scene files. It builds scene 0 (the
// title screen) and scene 1 (the match) in code as levels 0 and 1, loads level 0, then reads lines
// "SECONDS [HORIZONTAL VERTICAL] [kick]" from standard input, runs those frames and prints what the screen
// shows.
using System;
using UnityEngine;
using UnityEngine.UI;

public class program
{
    // what the match scene holds, for the screen line and the tests
    public static ball _ball;
    static goal[] _goals;
    public static snowman[] _team_r;
    public static snowman[] _team_b;
    public static Text _text_goals;
    public static Text _text_time;

    static void Main()
    {
        register_levels();
        Application.LoadLevel(0);

        string line;
        while((line=Console.ReadLine()) != null)
        {
            string[] words=line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if(words.Length == 0)
            {
                continue;
            }
            bool kick=(words[words.Length-1] == "kick");
            bool axes=(words.Length-(kick ? 1 : 0) >= 3);
            run(float.Parse(words[0]), axes ? float.Parse(words[1]) : 0.0f, axes ? float.Parse(words[2]) : 0.0f, kick);
            Console.WriteLine(screen());
        }
    }

    public static void register_levels()
    {
        Application.levels.Clear();
        Application.levels.Add(build_title);
        Application.levels.Add(build_match);
    }

    // Runs the frames of that many seconds with the axes held, Kick pressed in the first where kick is set.
    public static void run(float seconds, float horizontal, float vertical, bool kick)
    {
        Input.axes["Horizontal"]=horizontal;
        Input.axes["Vertical"]=vertical;
        int frames=(int)Math.Round(seconds/Time.fixedDeltaTime);
        for(int i=0; i < frames; i++)
        {
            bool pressed=(kick && i == 0);
            Input.axes["Kick"]=pressed ? 1.0f : 0.0f;
            Input.buttons_down.Clear();
            if(pressed)
            {
                Input.buttons_down.Add("Kick");
            }
            Application.run_frame();
        }
    }

    static string screen()
    {
        if(Application.loadedLevel != 1)
        {
            return "level "+Application.loadedLevel;
        }
        return "level 1 | "+_text_goals.text+" | "+_text_time.text+
            " | player "+point(_team_r[0].transform)+" | ball "+point(_ball.transform);
    }

    static string point(Transform t)
    {
        return "("+t.localPosition.x.ToString("0.00")+", "+t.localPosition.y.ToString("0.00")+")";
    }

    static void build_title()
    {
        new GameObject().AddComponent<title_screen>();
    }

    static void build_match()
    {
        GameObject field=new GameObject();
        game match=field.AddComponent<game>();
        ai_manager ai=field.AddComponent<ai_manager>();
        // goal 0 on the right is the one the red team attacks
        _goals=new goal[] { make_goal(field, 0, 10.0f), make_goal(field, 1, -10.0f) };

        GameObject ball_object=new GameObject();
        ball_object.tag="TheBall";
        Rigidbody2D body=ball_object.AddComponent<Rigidbody2D>();
        // a kick at running speed carries the ball about four units
        body.mass=20.0f;
        body.drag=1.0f;
        ball_object.AddComponent<CircleCollider2D>().radius=0.25f;
        ball_object.AddComponent<AudioSource>();
        _ball=ball_object.AddComponent<ball>();
        _ball._kick_sounds=new AudioClip[] { new AudioClip() };

        match._ball=_ball;
        match._ball_start=new GameObject().transform;
        match._text_goals_t=make_text(out _text_goals);
        match._text_time_t=make_text(out _text_time);

        _team_r=new snowman[] { make_snowman(-3, 0, 0), make_snowman(-5, 3, 0), make_snowman(-5, -3, 0) };
        _team_r[0]._is_player=true;
        _team_r[0].gameObject.AddComponent<player_movement>();
        _team_b=new snowman[] { make_snowman(3, 0, 1), make_snowman(5, 3, 1), make_snowman(5, -3, 1) };
        ai._team_r=Array.ConvertAll(_team_r, s => s.transform);
        ai._team_b=Array.ConvertAll(_team_b, s => s.transform);
        ai._ball=ball_object.transform;
    }

    static Transform make_child(GameObject parent)
    {
        Transform t=new GameObject().transform;
        t.parent=parent.transform;
        return t;
    }

    static goal make_goal(GameObject field, int position, float x)
    {
        Transform t=make_child(field);
        t.localPosition=new Vector3(x, 0, 0);
        CircleCollider2D trigger=t.gameObject.AddComponent<CircleCollider2D>();
        trigger.isTrigger=true;
        trigger.radius=1.0f;
        goal g=t.gameObject.AddComponent<goal>();
        g._position=position;
        return g;
    }

    static RectTransform make_text(out Text text)
    {
        GameObject o=new GameObject();
        text=o.AddComponent<Text>();
        return o.AddComponent<RectTransform>();
    }

    static snowman make_snowman(float x, float y, int enemy_goal)
    {
        GameObject o=new GameObject();
        o.tag="Ballplayer";
        o.transform.localPosition=new Vector3(x, y, 0);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<CircleCollider2D>().radius=0.5f;
        snowman s=o.AddComponent<snowman>();
        s._body=make_child(o);
        // blank placeholder sprites
        s._body.gameObject.AddComponent<SpriteRenderer>().sprite=new Sprite();
        s._walk_sprites=new Sprite[] { new Sprite(), new Sprite() };
        s._feet=make_child(o);
        s._enemy_goal=_goals[enemy_goal].transform;
        s._own_goal=_goals[1-enemy_goal].transform;
        return s;
    }
}
