// Plain stand-ins for Unity's Behaviour, MonoBehaviour, Coroutine and WaitForSeconds.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>
        /// Switching sends OnEnable or OnDisable when the object is active in the scene.
        /// </summary>
        public bool enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (value)
                {
                    Host.Activate(this);
                }
                else
                {
                    Host.Deactivate(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake was sent; started: Start was sent; live: OnEnable was sent and OnDisable not since.
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool live;

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Runs routine up to its first yield now, then one step a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float waitUntil;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        /// <summary>
        /// Waits this much scaled time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
