// Stand-in for the part of the engine's player loop that a host program drives and the engine's own
// API doesn't offer: running a frame, pressing and releasing a key, building a scene by name, making
// prefabs, the screen's aspect and starting afresh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds the named scene's objects; called by Application.LoadLevel.
        public static Action<string> SceneBuilder;
        public static float Aspect = 16f / 9f;
        // Every object of the loaded scenes, active or not; prefabs aren't here.
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour Owner, string Method, float Due)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour Owner, IEnumerator Body, float Due)> Routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static bool Building;
        internal static string PendingLevel;
        internal static string Down;
        internal static string Up;
        private static float _fixedClock;

        // No scene, no saved preferences, time 0.
        public static void Reset()
        {
            Objects.ForEach(g => g.Destroyed = true);
            Objects.Clear();
            Invokes.Clear();
            Routines.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.timeScale = 1;
            _fixedClock = 0;
            Aspect = 16f / 9f;
            PendingLevel = null;
        }

        // Replaces every object not kept across loads with the named scene, wakes it and runs its first
        // frame, as the screen shows a scene only once it has started.
        public static void Load(string level)
        {
            Objects.Where(g => !g.Kept && g.transform.parent == null).ToList().ForEach(g => g.Remove());
            Application.loadedLevelName = level;
            Building = true;
            SceneBuilder(level);
            Building = false;
            Objects.ToList().ForEach(g => g.Wake());
            Frame();
        }

        // Takes the object and all below it out of the scene: only its clones run.
        public static GameObject MakePrefab(GameObject original)
        {
            foreach (GameObject go in original.Tree().ToList())
            {
                go.Prefab = true;
                Objects.Remove(go);
            }
            return original;
        }

        public static List<T> Live<T>() => Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToList();

        // The key is down (or up) for one frame.
        public static void Press(string key)
        {
            Down = key;
            Frame();
        }

        public static void Release(string key)
        {
            Up = key;
            Frame();
        }

        // One frame of 1/60 s: the fixed steps it holds, Update, Invoke and coroutines, then a level load.
        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            for (_fixedClock += Time.deltaTime; _fixedClock >= Time.fixedDeltaTime; _fixedClock -= Time.fixedDeltaTime)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (var call in Invokes.Where(c => c.Due <= Time.time).ToList())
            {
                Invokes.Remove(call);
                if (call.Owner != null)
                {
                    call.Owner.Send(call.Method);
                }
            }
            foreach (var routine in Routines.Where(r => r.Due <= Time.time).ToList())
            {
                Routines.Remove(routine);
                if (routine.Owner != null)
                {
                    Resume(routine.Owner, routine.Body);
                }
            }
            Down = Up = null;
            if (PendingLevel != null)
            {
                string level = PendingLevel;
                PendingLevel = null;
                Load(level);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
            {
                Routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.Seconds ?? 0)));
            }
        }

        // Start comes once, before a script's first FixedUpdate or Update.
        private static void Send(string message)
        {
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                if (script != null && script.enabled && script.gameObject.activeInHierarchy && !script.Started)
                {
                    script.Started = true;
                    script.Send("Start");
                }
                if (script != null && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.Send(message);
                }
            }
        }
    }
}
