// Stand-in for the Unity engine's frame: Start, Update, coroutines and OnGUI, one frame a call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        public static void Frame()
        {
            WWW.finishLoads();
            foreach (MonoBehaviour b in running())
            {
                if (b.started) continue;
                b.started = true;
                if (call(b, "Start") is IEnumerator routine) resume(b, routine);
            }
            foreach (MonoBehaviour b in running().Where(b => b.started)) call(b, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToArray())
            {
                routines.Remove(r);
                // Only a yielded WWW holds a routine back here; any other yielded value resumes it
                // on the next frame, even one Unity would treat as a wait.
                if (!(r.Value.Current is WWW www) || www.isDone) resume(r.Key, r.Value);
                else routines.Add(r);
            }
            // Once a frame here, while Unity may call OnGUI several times a frame, once per GUI
            // event.
            foreach (MonoBehaviour b in running().Where(b => b.started)) call(b, "OnGUI");
        }

        private static List<MonoBehaviour> running() =>
            GameObject.live.Where(go => go.active).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static void resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || owner.gameObject.destroyed) return;
            try
            {
                if (routine.MoveNext()) routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        /** Calls the message the script's own class or a base class declares, private ones too. */
        private static object call(MonoBehaviour b, string message)
        {
            if (b.destroyed || b.gameObject.destroyed) return null;
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                try
                {
                    return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    return null;
                }
            }
            return null;
        }
    }
}
