// Plain stand-ins for Unity's Camera, Renderer, Animator, AudioSource, AudioClip and Sprite: nothing is drawn, animated or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float[] cullDistances = new float[32];

        /// <summary>
        /// The first enabled camera of an active scene object tagged "MainCamera", or null.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Component component in Host.components)
                {
                    if (component is Camera camera && !camera.destroyed && camera.enabled && !camera.gameObject.prefab
                        && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float farClipPlane { get; set; } = 1000;

        /// <summary>
        /// 32 distances, one a layer; both the getter and the setter copy the array.
        /// </summary>
        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { cullDistances = (float[])value.Clone(); }
        }

        public bool layerCullSpherical { get; set; }
    }

    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class Animator : Behaviour
    {
        private List<string> setTriggers = new List<string>();

        /// <summary>
        /// Not Unity API: every name passed to SetTrigger, in order.
        /// </summary>
        public IReadOnlyList<string> triggers => setTriggers;

        public void SetTrigger(string name) => setTriggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        private List<AudioClip> played = new List<AudioClip>();

        public float volume { get; set; } = 1;

        /// <summary>
        /// Not Unity API: every clip passed to PlayOneShot, in order.
        /// </summary>
        public IReadOnlyList<AudioClip> oneShots => played;

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }
}
