//Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts call,
//with Unity's names, plus Engine, SceneManager.Scenes and Scene, which the host program uses to build and run the scenes
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact; Unity's Vector2 == also holds for nearly equal vectors.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { UpArrow = 273, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static KeyCode[] Down = new KeyCode[0];

        //True only in the frame in which the key went down
        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(Down, key) >= 0;
    }

    public static class Application
    {
        /// <summary>
        /// Quit clears this in any run here; Unity ignores Quit in the editor.
        /// </summary>
        public static bool isPlaying { get; private set; } = true;

        //Ends the host's frame loop
        public static void Quit() => isPlaying = false;
    }

    public class GameObject
    {
        public string name;
        /// <summary>
        /// Any string is taken as a tag here; Unity throws for a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> Components = new List<Component>();

        //A new object belongs to the scene being built
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T Added = new T { gameObject = this };
            Components.Add(Added);
            return Added;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector2 position;
    }

    //A box centred on its object's position
    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        //The first collider along the ray, skipping any that holds the origin (Unity's "queries start in colliders" off)
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D Hit = default;
            float HitDistance = float.PositiveInfinity;
            foreach (BoxCollider2D Box in Engine.Objects.Select(Object => Object.GetComponent<BoxCollider2D>()).Where(Box => Box != null))
            {
                Vector2 Centre = Box.transform.position;
                float Near = 0, Far = float.PositiveInfinity;
                bool HoldsOrigin = Mathf.Abs(origin.x - Centre.x) <= Box.size.x / 2 && Mathf.Abs(origin.y - Centre.y) <= Box.size.y / 2;
                if (!HoldsOrigin && Slab(origin.x, direction.x, Centre.x, Box.size.x / 2, ref Near, ref Far)
                    && Slab(origin.y, direction.y, Centre.y, Box.size.y / 2, ref Near, ref Far) && Near <= Far && Near < HitDistance)
                {
                    Hit.collider = Box;
                    HitDistance = Near;
                }
            }
            return Hit;
        }

        //Narrows the ray's stretch [Near, Far] to where it lies between the box's sides on one axis
        static bool Slab(float Origin, float Direction, float Centre, float Half, ref float Near, ref float Far)
        {
            if (Direction == 0)
            {
                return Math.Abs(Origin - Centre) <= Half;
            }
            float A = (Centre - Half - Origin) / Direction, B = (Centre + Half - Origin) / Direction;
            Near = Math.Max(Near, Math.Min(A, B));
            Far = Math.Min(Far, Math.Max(A, B));
            return true;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;
        readonly List<(double Due, string Method)> Pending = new List<(double, string)>();

        //Calls the named method once that much game time has passed
        public void Invoke(string methodName, float time) => Pending.Add((Engine.Time + time, methodName));

        public void CancelInvoke() => Pending.Clear();

        internal void Call(string Method) => GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void CallDue()
        {
            for (int Index; (Index = Pending.FindIndex(Call => Call.Due <= Engine.Time)) >= 0;)
            {
                string Method = Pending[Index].Method;
                Pending.RemoveAt(Index);
                Call(Method);
            }
        }
    }

    //The host's side of the engine: the current scene's objects, game time, and one frame of the loop
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static double Time;

        //Advances game time by the frame's step, then calls Start where it is due, Update, and the invoked methods that are due
        public static void Frame(double deltaTime, params KeyCode[] keysDown)
        {
            Time += deltaTime;
            Input.Down = keysDown;
            List<MonoBehaviour> Behaviours = Objects.SelectMany(Object => Object.Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour Behaviour in Behaviours.Where(Behaviour => !Behaviour.Started))
            {
                Behaviour.Started = true;
                Behaviour.Call("Start");
            }
            Behaviours.ForEach(Behaviour => Behaviour.Call("Update"));
            Behaviours.ForEach(Behaviour => Behaviour.CallDue());
            Input.Down = new KeyCode[0];
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        //What builds each scene's objects, set by the host
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static Scene Active;

        public static Scene GetActiveScene() => Active;

        //Replaces the current scene's objects by those of the named scene
        public static void LoadScene(string sceneName)
        {
            // This stub builds the scene at once; Unity's LoadScene finishes loading in the next
            // frame.
            Engine.Objects.Clear();
            Active = new Scene { name = sceneName };
            Scenes[sceneName]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }
}
