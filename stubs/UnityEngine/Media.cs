// Stand-in for the Unity engine, which can't run here: sounds, sprites and the UI. There is no
// renderer, so images keep state only, and the speaker is a line on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip) { Speak(clip); }

        public void Play()
        {
            if (!isPlaying)
            {
                Speak(clip);
            }
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }

        void Speak(AudioClip sound)
        {
            Debug.Log(FormattableString.Invariant($"sound {sound.name} at volume {volume:0.00}"));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;

        /// <summary>
        /// Nothing to size without a renderer.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>
        /// Calls the listeners there were when it began.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
