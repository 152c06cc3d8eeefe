// Part of the outside-services stand-in (not a Unity type): a hidden, kept-alive object whose Update
// lets a service answer later on the main thread (the store's initialisation, a web request's
// completion). A job runs once a frame from the frame after it was added until it returns true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class ServicePump : MonoBehaviour
    {
        static ServicePump s_Pump;
        static readonly List<KeyValuePair<int, Func<bool>>> s_Jobs = new List<KeyValuePair<int, Func<bool>>>();

        internal static void Add(Func<bool> job)
        {
            s_Jobs.Add(new KeyValuePair<int, Func<bool>>(Time.frameCount, job));
            if (s_Pump != null) return;
            var go = new GameObject("ServicePump");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            s_Pump = go.AddComponent<ServicePump>();
        }

        void Update()
        {
            foreach (var job in s_Jobs.ToArray())
                if (job.Key < Time.frameCount && job.Value()) s_Jobs.Remove(job);
        }
    }
}
