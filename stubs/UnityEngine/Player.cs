// Stand-in for the Unity player and physics engine's outside part: the host API that runs frames and feeds input and contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Timing: MouseDown/MouseMove/MouseUp/Key are queued and take effect at the start of the next
    /// Step, after pending Start calls and before Update, as in a Unity frame: that Step sets
    /// Input.mousePosition and the button/key flags, sends OnMouseExit/OnMouseEnter/OnMouseDown/
    /// OnMouseUp/OnMouseUpAsButton, and its Update sees GetMouseButtonDown(0) (or GetKeyDown).
    /// Down/Up flags last that one Step. Touch and Leave deliver their messages at once, when called.
    /// </summary>
    public static class Player
    {
        public static readonly List<string> Played = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        private static List<Action> pendingInput = new List<Action>();
        private static Vector3 pointer;
        private static GameObject hover;
        private static GameObject pressed;

        /// <summary>Empty scene (every object destroyed now, with OnDestroy), time 0, input, Played and Errors cleared, Random reseeded.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Physics2D.ResetState();
            pendingInput.Clear();
            Input.Reset();
            pointer = Vector3.zero;
            hover = null;
            pressed = null;
            Cursor.visible = true;
            Random.InitState(Random.DefaultSeed);
            Played.Clear();
            Errors.Clear();
        }

        public static void Step(float dt = 1f / 60f)
        {
            Engine.Step(dt, ProcessInput);
        }

        /// <summary>Frames of 1/60 s until that much time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Engine.time + seconds;
            while (Engine.time + 1e-6 < end)
            {
                Step();
            }
        }

        private static void ProcessInput()
        {
            List<Action> now = pendingInput;
            pendingInput = new List<Action>();
            foreach (Action a in now)
            {
                a();
            }
        }

        public static void MouseDown(Vector3 world)
        {
            pendingInput.Add(() =>
            {
                MovePointer(world);
                Input.down = true;
                Input.held = true;
                pressed = hover;
                Engine.SendToObject(pressed, "OnMouseDown");
            });
        }

        public static void MouseMove(Vector3 world)
        {
            pendingInput.Add(() => MovePointer(world));
        }

        public static void MouseUp()
        {
            pendingInput.Add(() =>
            {
                Input.up = true;
                Input.held = false;
                GameObject was = pressed;
                pressed = null;
                if (was == null)
                {
                    return;
                }
                Engine.SendToObject(was, "OnMouseUp");
                Collider2D under = Physics2D.OverlapPoint(pointer);
                if (under != null && under.gameObject == was)
                {
                    Engine.SendToObject(was, "OnMouseUpAsButton");
                }
            });
        }

        /// <summary>MouseDown on go's position, a Step, MouseUp, a Step.</summary>
        public static void Click(GameObject go)
        {
            MouseDown(go.transform.position);
            Step();
            MouseUp();
            Step();
        }

        /// <summary>The key is down (GetKeyDown and GetKey) during the next Step, released in the one after.</summary>
        public static void Key(KeyCode key)
        {
            pendingInput.Add(() =>
            {
                Input.keys.Add(key);
                Input.keysDown.Add(key);
                pendingInput.Add(() => Input.keys.Remove(key));
            });
        }

        /// <summary>Moves the pointer; the object under it is the topmost live collider's (Physics2D.OverlapPoint).</summary>
        private static void MovePointer(Vector3 world)
        {
            pointer = world;
            Camera cam = Camera.main;
            Input.mousePosition = cam != null ? cam.WorldToScreenPoint(world) : world;
            Collider2D under = Physics2D.OverlapPoint(world);
            GameObject now = under != null ? under.gameObject : null;
            if (now == hover)
            {
                return;
            }
            GameObject old = hover;
            hover = now;
            Engine.SendToObject(old, "OnMouseExit");
            Engine.SendToObject(now, "OnMouseEnter");
        }

        /// <summary>The physics engine's begin-contact: triggers if either is a trigger, else collisions, to both objects.</summary>
        public static void Touch(Collider2D a, Collider2D b)
        {
            if (!Live(a) || !Live(b) || Physics2D.GetIgnoreCollision(a, b))
            {
                return;
            }
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
            }
        }

        /// <summary>The physics engine's end-contact for triggers: OnTriggerExit2D to both objects.</summary>
        public static void Leave(Collider2D a, Collider2D b)
        {
            if (a == null || b == null || Physics2D.GetIgnoreCollision(a, b))
            {
                return;
            }
            Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
            Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
        }

        private static bool Live(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }
    }
}
