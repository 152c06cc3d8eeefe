/*
 * Lets code without a MonoBehaviour start coroutines. Run queues a routine, and a hidden runner
 * starts each queued routine on its next Update. The runner is created before the first scene
 * loads and is kept across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZombieRanch.Utils {
    public sealed class CoroutineHook {

        static readonly List<IEnumerator> s_Coroutines = new List<IEnumerator>();

        class CoroutineRunner : MonoBehaviour {
            void Update () {
                for (int i = 0; i < s_Coroutines.Count; i++) {
                    var routine = s_Coroutines[i];
                    if (routine != null) {
                        StartCoroutine(routine);
                    }
                    // Removing at i and stepping back drains the queue front to back. Null entries
                    // are dropped, and routines queued while this loop runs are started in the
                    // same pass.
                    s_Coroutines.RemoveAt(i);
                    i--;
                }
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Setup () {
            GameObject go = new GameObject();
            go.AddComponent<CoroutineRunner>();
            go.hideFlags = HideFlags.HideInHierarchy;
            Object.DontDestroyOnLoad(go);
        }
        
        public static void Run(IEnumerator routine) {
            s_Coroutines.Add(routine);
        }
    }
}
