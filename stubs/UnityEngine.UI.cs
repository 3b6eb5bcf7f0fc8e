// Stands in for Unity's UI, event, audio-mixer and video modules: not Unity, only the members
// that src/ calls, written from those calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T arg) { foreach (var call in calls.ToList()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class RawImage : Graphic { }

    /// <summary>
    /// This Button has no onClick event and does nothing when pressed, unlike Unity's, which
    /// invokes onClick on a click.
    /// </summary>
    public class Button : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get => current;
            set
            {
                float next = Math.Clamp(value, minValue, maxValue);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on = true;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// SetFloat here stores any name and always returns true. Unity's returns false for a name
        /// that is not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool playOnAwake = true;
        bool playing;

        // Enabling the player starts it when it plays on awake; a disabled one shows nothing.
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                base.enabled = value;
                playing |= value && playOnAwake;
            }
        }

        public bool isPlaying => playing && enabled;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
}
