// Stand-in for the Unity engine: the engine's side of the loop. It holds the scene's objects,
// runs frames at a fixed step, resumes coroutines and carries out Destroy at the end of a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        const float Step = 0.1f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public bool endOfFrame;
        }

        /// <summary>
        /// Runs frames of 0.1 s until no coroutine is waiting, at least one and at most count.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && (i == 0 || routines.Count > 0); i++) Frame();
        }

        static void Frame()
        {
            // Every frame lasts a fixed 0.1 s scaled by timeScale, unlike Unity, where a frame
            // lasts as long as it really took.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in objects.ToArray().Where(g => g.activeInHierarchy)
                         .SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>())
            {
                if (behaviour.started || behaviour == null) continue;
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (Routine routine in routines.ToArray()) if (Due(routine, false)) Advance(routine);
            foreach (Routine routine in routines.ToArray()) if (Due(routine, true)) Advance(routine);
            foreach (Object obj in destroyed.ToArray()) Object.DestroyImmediate(obj);
            destroyed.Clear();
            routines.RemoveAll(r => r.owner == null);
        }

        static bool Due(Routine routine, bool endOfFrame) =>
            routines.Contains(routine) && routine.owner != null && routine.endOfFrame == endOfFrame
            && (endOfFrame || Time.time >= routine.resumeAt);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Advance(new Routine { owner = owner, body = body });

        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
            routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static event System.Action quitting;

        /// <summary>
        /// This only raises quitting and the process goes on. Unity's player also shuts down after
        /// raising it.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);

        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }
}
