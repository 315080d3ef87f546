// Stand-in for the Unity engine, not the engine itself: the scene, the frames and the game clock. Engine is
// the host's part, called by whatever plays the engine (the example and the tests); the scripts never call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(GameObject gameObject, float time)> destroyAt = new List<(GameObject, float)>();

        internal static IEnumerable<GameObject> SceneObjects() => roots.ToArray().SelectMany(root => root.Tree());

        // Empties the scene and sets the clock back to zero.
        public static void Clear()
        {
            roots.Clear();
            destroyAt.Clear();
            Time.time = 0;
        }

        // Takes an object out of the scene: it becomes a prefab that Instantiate copies.
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.transform.Leave();
            return gameObject;
        }

        // One frame: Start for each behaviour new to the scene, then Update for all, then the due destroys.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] behaviours = SceneObjects().SelectMany(o => o.behaviours).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Message("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Message("Update");
            foreach (var due in destroyAt.Where(d => d.time <= Time.time).ToArray())
            {
                destroyAt.Remove(due);
                due.gameObject.transform.Leave();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        // The folder of the running program.
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
    }
}
