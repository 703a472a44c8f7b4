// Stands in for Unity's Renderer and MaterialPropertyBlock, UnityEvent, UI.Text and Audio.AudioMixerSnapshot.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        /// <summary>
        /// Only colours are kept; Unity's MaterialPropertyBlock also stores floats, vectors,
        /// matrices and textures.
        /// </summary>
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            colors.TryGetValue(name, out Color value);
            return value;
        }
    }

    public class Renderer : Component
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            colors = new Dictionary<string, Color>(properties.colors);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.colors = new Dictionary<string, Color>(colors);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;

        public void AddListener(Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
    }
}
