// Stand-in for UnityEngine (Unity's engine): the host side (step frames, feed input, reset the scene) and the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts this fixed time, so Time.deltaTime never follows real time, unlike
        /// Unity, where it measures how long the last frame took.
        /// </summary>
        public static float DeltaTime = 1f / 30f;
        public static Action<string, string> Output;
        static readonly List<string> s_Lines = new List<string>();

        public static List<string> Lines { get { return s_Lines; } }
        public static List<GameObject> SceneObjects { get { return new List<GameObject>(Engine.Scene); } }

        public static void Print(string kind, string text)
        {
            s_Lines.Add(kind + ": " + text);
            if (Output != null) Output(kind, text);
        }

        public static void Reset()
        {
            for (int round = 0; round < 10 && Engine.Scene.Count > 0; round++)
                foreach (var go in Engine.Scene.ToArray())
                    if (go.transform.m_Parent == null) Engine.DestroyNow(go);
            Engine.Clear();
            Input.Reset();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            PlayerPrefs.SetFile(null);
            Resources.ClearCache();
            global::Messenger.Cleanup();
            global::Billing.PayNextPurchase = false;
            global::LeaderboardManager.s_Instance = null;
            s_Lines.Clear();
        }

        public static void Step() { Engine.Step(); }
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        public static void Seed(int seed) { Random.Seed(seed); }
        public static void SetPrefsFile(string path) { PlayerPrefs.SetFile(path); }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    internal static class Engine
    {
        internal const double Eps = 1e-5;
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static double Now;
        internal static int Frame;
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();

        internal static void Clear()
        {
            Scene.Clear();
            s_Destroys.Clear();
            Now = 0;
            Frame = 0;
        }

        // Start, Update, Invokes, coroutines, animations, LateUpdate, then the destroys due.
        internal static void Step()
        {
            Frame++;
            float dt = Time.deltaTime;
            Now += dt;
            Input.BeginFrame();
            ProcessDestroys();
            var all = new List<Component>();
            foreach (var go in Scene.ToArray()) all.AddRange(go.m_Components);
            foreach (var c in all)
            {
                var mb = c as MonoBehaviour;
                // Start runs for enabled behaviours on their first stepped frame, so a behaviour
                // created by test code between frames gets no Start until the host calls Step.
                if (mb != null && mb.m_OnEnabled && !mb.m_Started && !mb.m_Dying) { mb.m_Started = true; Callbacks.Send(mb, "Start"); }
            }
            Each(all, "Update");
            foreach (var c in all) if (c is MonoBehaviour && !c.m_Dying) ((MonoBehaviour)c).RunInvokes();
            foreach (var c in all) if (c is MonoBehaviour && !c.m_Dying) ((MonoBehaviour)c).RunCoroutines();
            foreach (var c in all)
            {
                var a = c as Animation;
                if (a != null && !a.m_Dying && a.enabled && a.gameObject.activeInHierarchy) a.Tick(dt);
            }
            Each(all, "LateUpdate");
            ProcessDestroys();
            Input.EndFrame();
        }

        static void Each(List<Component> all, string callback)
        {
            foreach (var c in all)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.m_OnEnabled && mb.m_Started && !mb.m_Dying) Callbacks.Send(mb, callback);
            }
        }

        internal static void SendToAll(string callback, object arg)
        {
            foreach (var go in Scene.ToArray())
                if (!go.m_Dying && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray())
                        if (c is MonoBehaviour && !c.m_Dying) Callbacks.Send((MonoBehaviour)c, callback, arg);
        }

        internal static void AddToScene(GameObject root)
        {
            foreach (var go in root.Subtree()) { go.m_InScene = true; Scene.Add(go); }
            Refresh(root);
        }
        internal static void RemoveFromScene(GameObject root)
        {
            foreach (var go in root.Subtree()) { go.m_InScene = false; Scene.Remove(go); }
        }

        // Awake/OnEnable/OnDisable for every component below go, after an activation change.
        internal static void Refresh(GameObject go)
        {
            if (!go.m_InScene || go.m_Dying) return;
            foreach (var c in go.m_Components.ToArray()) if (!c.m_Dying) c.UpdateState();
            foreach (var child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, delay > 0 ? Now + delay : double.NegativeInfinity));
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Destroys.FindAll(d => d.Value <= Now + Eps);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Value <= Now + Eps);
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Dying || obj.m_Destroyed) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (go != null) Kill(go);
            else if (comp is Transform) Host.Print("error", "Can't destroy Transform component of '" + comp.name + "'.");
            else if (comp != null) { comp.Kill(); comp.gameObject.m_Components.Remove(comp); }
            else obj.m_Destroyed = true;
        }

        static void Kill(GameObject go)
        {
            go.m_Dying = true;
            foreach (var c in go.m_Components.ToArray()) c.Kill();
            foreach (var child in go.transform.m_Children.ToArray()) Kill(child.gameObject);
            var parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            Scene.Remove(go);
            go.m_Destroyed = true;
        }
    }
}
