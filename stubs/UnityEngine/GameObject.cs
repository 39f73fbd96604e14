// Stand-in for UnityEngine (Unity's engine): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_InScene;
        internal bool m_ActiveSelf = true;
        Transform m_Transform;

        /// <summary>
        /// Any string is accepted here; Unity rejects a tag that is not defined in the project and
        /// logs an error.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any value is accepted here; Unity allows only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = (Transform)AddInternal(typeof(Transform));
            if (inScene) { m_InScene = true; Engine.Scene.Add(this); }
        }
        internal static GameObject Make(string name, bool inScene) { return new GameObject(name, inScene); }

        // Host side: an object kept out of the scene (no callbacks); Instantiate it to get live clones.
        public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        internal Component AddInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Serialized.Init(c, 0);
            return c;
        }
        public Component AddComponent(Type componentType)
        {
            var c = AddInternal(componentType);
            if (m_InScene) c.UpdateState();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Callbacks.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Host.Print("error", "SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                foreach (var c in list[i].m_Transform.m_Children) list.Add(c.gameObject);
            return list;
        }

        // By name among active scene objects.
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.Scene.ToArray())
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Collider collider { get { return m_GameObject.collider; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public AudioSource audio { get { return m_GameObject.audio; } }
        public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }
        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
        public Camera camera { get { return m_GameObject.camera; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }

        internal override Object CloneAsset() { return Cloner.Instantiate(this, null, null); }
        // Engine hooks: copy state for Instantiate, react to enable/activation changes, tear down on Destroy.
        internal virtual void CopyFrom(Component src, Dictionary<Object, Object> map) { }
        internal virtual void UpdateState() { }
        internal virtual void OnKill() { }
        internal void Kill()
        {
            if (m_Dying) return;
            m_Dying = true;
            OnKill();
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.m_InScene) UpdateState();
            }
        }
        internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { m_Enabled = ((Behaviour)src).m_Enabled; }
    }
}
