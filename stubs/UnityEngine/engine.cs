// A plain stand-in for the game engine's UnityEngine and UnityEngine.UI libraries, not the engine: only the
// types and members that src/ calls, what the host needs to build a scene, and the frame loop
// (Application.run_frame). It leaves out rendering, sound output and collision response: a SpriteRenderer
// only holds its sprite, an AudioSource keeps what it played, and colliders are circles that only send
// their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x=x;
            this.y=y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public void Set(float x, float y)
        {
            this.x=x;
            this.y=y;
        }

        public void Normalize()
        {
            float length=(float)Math.Sqrt(x*x+y*y);
            // a vector too short to have a direction becomes zero
            this=(length > 1e-5f) ? new Vector2(x/length, y/length) : zero;
        }

        public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x*f, a.y*f); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x+b.x, a.y+b.y); }
        public static implicit operator Vector3(Vector2 a) { return new Vector3(a.x, a.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x=x;
            this.y=y;
            this.z=z;
        }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public void Set(float x, float y, float z)
        {
            this.x=x;
            this.y=y;
            this.z=z;
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.x*b.x+a.y*b.y+a.z*b.z; }
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d=a-b; return (float)Math.Sqrt(Dot(d, d)); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x*f, a.y*f, a.z*f); }
    }

    public static class Mathf
    {
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }

    public static class Random
    {
        private static System.Random _random=new System.Random();

        public static float Range(float min, float max) { return min+(float)_random.NextDouble()*(max-min); }
        // the upper bound is excluded
        public static int Range(int min, int max) { return _random.Next(min, max); }
    }

    public static class Time
    {
        public static float fixedDeltaTime=0.02f;
        /// <summary>
        /// Fixed at 0.02 here, so Time.time and timeSinceLevelLoad grow by the same step every
        /// frame; in Unity deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime=0.02f;
        public static float time;
        public static float timeSinceLevelLoad;
    }

    public static class Input
    {
        // set by the host for each frame
        public static Dictionary<string, float> axes=new Dictionary<string, float>();
        public static HashSet<string> buttons_down=new HashSet<string>();

        /// <summary>
        /// An axis the host never set reads as 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0.0f;
        }

        public static bool GetButtonDown(string name) { return buttons_down.Contains(name); }
    }

    public class GameObject
    {
        public string tag="Untagged";
        public Transform transform;
        internal List<Component> _components=new List<Component>();

        public GameObject()
        {
            transform=AddComponent<Transform>();
            Application._objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component=new T();
            component.gameObject=this;
            if(component is Transform)
            {
                // a RectTransform takes the place of the plain one
                _components.Remove(transform);
                transform=component as Transform;
            }
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return _components.OfType<T>().FirstOrDefault(); }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        // Calls the method of that name, private ones too, on every script of this object.
        public void SendMessage(string name, object value=null)
        {
            // A method that no script has is skipped in silence here, whereas Unity's SendMessage
            // by default logs an error when there is no receiver.
            foreach(MonoBehaviour script in _components.OfType<MonoBehaviour>().ToList())
            {
                script.call(name, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public AudioSource audio { get { return gameObject.audio; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public void SendMessage(string name, object value=null) { gameObject.SendMessage(name, value); }

        public void SendMessageUpwards(string name, object value=null)
        {
            for(Transform t=transform; t != null; t=t.parent)
            {
                t.gameObject.SendMessage(name, value);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) { Application.resume(routine); }

        internal void call(string name, object value=null)
        {
            MethodInfo method=GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(method != null)
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale=new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        public Transform parent;

        // Parents here only carry their children along; they neither turn nor scale them.
        public Vector3 position { get { return (parent == null) ? localPosition : parent.position+localPosition; } }

        public void Translate(Vector3 v) { localPosition=localPosition+v; }
        /// <summary>
        /// Adds axis times angle to the Euler angles, which matches Unity's Rotate only for a
        /// single principal axis such as forward, not for a mixed axis.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { localEulerAngles=localEulerAngles+axis*angle; }
    }

    public class RectTransform : Transform { }

    /// <summary>
    /// No gravity acts on bodies in this stub, unlike Unity, where a Rigidbody2D falls under the 2D
    /// gravity at gravityScale 1 by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass=1.0f;
        public float drag;

        public void AddForce(Vector2 force) { velocity=velocity+force*(Time.fixedDeltaTime/mass); }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius=0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Sprite { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip { }

    public class AudioSource : Component
    {
        public List<AudioClip> played=new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) { this.seconds=seconds; }
    }

    public static class Application
    {
        // the build list: the host adds one scene builder for each level
        public static List<Action> levels=new List<Action>();
        public static int loadedLevel=-1;

        internal static List<GameObject> _objects=new List<GameObject>();
        private static HashSet<MonoBehaviour> _started=new HashSet<MonoBehaviour>();
        private static Dictionary<IEnumerator, float> _routines=new Dictionary<IEnumerator, float>();
        private static HashSet<(CircleCollider2D, CircleCollider2D)> _contacts=new HashSet<(CircleCollider2D, CircleCollider2D)>();
        private static int _next_level=-1;
        private static bool _in_frame;
        private static int _frames;

        public static void LoadLevel(int index)
        {
            _next_level=index;
            // the host's own load happens at once, one asked for in a frame at the frame's end
            if(_in_frame == false)
            {
                load();
            }
        }

        private static void load()
        {
            _objects.Clear();
            _started.Clear();
            _routines.Clear();
            _contacts.Clear();
            loadedLevel=_next_level;
            _next_level=-1;
            Time.timeSinceLevelLoad=0.0f;
            levels[loadedLevel]();
        }

        private static List<T> all<T>() where T : Component
        {
            return _objects.SelectMany(o => o._components.OfType<T>()).ToList();
        }

        public static void run_frame()
        {
            _in_frame=true;
            List<MonoBehaviour> scripts=all<MonoBehaviour>();
            foreach(MonoBehaviour script in scripts)
            {
                // Only Start is called before a script's first FixedUpdate here; Awake and
                // OnEnable, which Unity also calls, are not part of this loop.
                if(_started.Add(script))
                {
                    script.call("Start");
                }
            }
            scripts.ForEach(s => s.call("FixedUpdate"));
            physics_step();
            scripts.ForEach(s => s.call("Update"));

            _frames++;
            Time.time=_frames*Time.deltaTime;
            Time.timeSinceLevelLoad+=Time.deltaTime;
            foreach(KeyValuePair<IEnumerator, float> routine in _routines.ToList())
            {
                if(routine.Value <= Time.time)
                {
                    resume(routine.Key);
                }
            }
            _in_frame=false;

            if(_next_level >= 0)
            {
                load();
            }
        }

        // Runs a coroutine up to its next yield and notes when it wakes.
        internal static void resume(IEnumerator routine)
        {
            if(routine.MoveNext() == false)
            {
                _routines.Remove(routine);
                return;
            }
            WaitForSeconds wait=routine.Current as WaitForSeconds;
            _routines[routine]=Time.time+((wait == null) ? 0.0f : wait.seconds);
        }

        private static void physics_step()
        {
            float step=Time.fixedDeltaTime;
            foreach(Rigidbody2D body in all<Rigidbody2D>())
            {
                body.velocity=body.velocity*Math.Max(0.0f, 1.0f-body.drag*step);
                body.transform.localPosition=body.transform.localPosition+(Vector3)(body.velocity*step);
            }

            List<CircleCollider2D> colliders=all<CircleCollider2D>();
            HashSet<(CircleCollider2D, CircleCollider2D)> touching=new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for(int i=0; i < colliders.Count; i++)
            {
                for(int j=i+1; j < colliders.Count; j++)
                {
                    CircleCollider2D a=colliders[i], b=colliders[j];
                    // Any two overlapping circles on different objects get messages here, even
                    // with no Rigidbody2D on either; Unity sends collision and trigger messages
                    // only when at least one of the pair has a Rigidbody2D.
                    if(a.gameObject != b.gameObject && Vector3.Distance(a.transform.position, b.transform.position) < a.radius+b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach((CircleCollider2D, CircleCollider2D) pair in touching)
            {
                contact(pair, _contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach((CircleCollider2D, CircleCollider2D) pair in _contacts.Except(touching))
            {
                contact(pair, "Exit");
            }
            _contacts=touching;
        }

        // Sends OnCollision...2D, or OnTrigger...2D where one of the two is a trigger, to both objects.
        private static void contact((CircleCollider2D a, CircleCollider2D b) pair, string phase)
        {
            if(pair.a.isTrigger || pair.b.isTrigger)
            {
                pair.a.gameObject.SendMessage("OnTrigger"+phase+"2D", pair.b);
                pair.b.gameObject.SendMessage("OnTrigger"+phase+"2D", pair.a);
            }
            else
            {
                pair.a.gameObject.SendMessage("OnCollision"+phase+"2D", new Collision2D { gameObject=pair.b.gameObject });
                pair.b.gameObject.SendMessage("OnCollision"+phase+"2D", new Collision2D { gameObject=pair.a.gameObject });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
