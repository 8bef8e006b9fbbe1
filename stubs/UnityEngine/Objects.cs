// A stand-in for the Unity engine, not Unity itself: the objects and components that the game's
// scripts call, each doing its plain work so that the scripts build and run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A copy of the game object in the scene, named "name(Clone)", with copies of its components.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject) original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                    copy.Add(component.CopyFor(copy));
            }
            Engine.Awake(copy);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, so the object stays readable until then.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    }

    public class Component : Object
    {
        internal GameObject owner;

        public override string name { get => owner.name; set => owner.name = value; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public AudioSource audio => owner.GetComponent<AudioSource>();
        public Renderer renderer => owner.renderer;
        public Rigidbody2D rigidbody2D => owner.rigidbody2D;
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();

        /// <summary>Calls the method of that name on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour script in owner.Scripts())
                received |= Engine.Call(script, methodName, out _);
            if (!received)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        internal Component CopyFor(GameObject copy)
        {
            Component component = (Component) MemberwiseClone();
            component.owner = copy;
            return component;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the coroutine on this object up to its first yield; the frames resume it.</summary>
        public void StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        /// <summary>A new object in the scene, with its Transform.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Add(new Transform());
            if (inScene)
                Engine.scene.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform) components[0];
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T) GetComponent(typeof(T));
        public Component AddComponent(Type componentType) => Add((Component) Activator.CreateInstance(componentType));
        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        /// <summary>The scene's objects with that tag, oldest first.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(o => o.tag == tag).ToArray();

        internal Component Add(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        internal MonoBehaviour[] Scripts() => components.OfType<MonoBehaviour>().ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    /// <summary>Each frame the engine moves its object by velocity times the scaled frame time.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class GUIStyle { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>Plays the clip once; the host hears it in Engine.OneShots.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.OneShots.Add(clip);
    }

    /// <summary>
    /// Its screen rectangle, in pixels with y up, is centred on the transform's position and sized by
    /// its localScale, both as fractions of the screen.
    /// </summary>
    public class GUIElement : Behaviour
    {
        internal bool Holds(Vector3 point)
        {
            Vector3 centre = transform.position, size = transform.localScale;
            return Math.Abs(point.x - centre.x * Screen.width) * 2 < size.x * Screen.width
                && Math.Abs(point.y - centre.y * Screen.height) * 2 < size.y * Screen.height;
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
    }

    public class GUILayer : Behaviour
    {
        /// <summary>The GUI element whose rectangle holds that screen point, else null.</summary>
        public GUIElement HitTest(Vector3 screenPosition) =>
            Engine.scene.SelectMany(o => o.components.OfType<GUIElement>()).FirstOrDefault(e => e.Holds(screenPosition));
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }
}
