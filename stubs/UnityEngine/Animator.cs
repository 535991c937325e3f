// Stand-in for the Unity engine (UnityEngine): an Animator that plays the project's clips from its clip
// data file (AnimationClips.json beside the program: state, optional component, length in seconds and
// the event methods, each sent at its time in the clip or, with no time, at the end; onEnable marks a
// script's default state, played each time the script is enabled) on the stand-in's clock. Nothing is
// drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class Clip
        {
            public string state { get; set; }
            public string component { get; set; }
            public float length { get; set; }
            public Event[] events { get; set; }
            public bool onEnable { get; set; }
        }

        sealed class Event
        {
            public string method { get; set; }
            public float? time { get; set; }
        }

        static List<Clip> clips;
        internal static readonly List<Animator> playing = new List<Animator>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        Clip m_Clip;
        float m_Time;

        public float speed { get; set; } = 1f;

        /// <summary>The state played last.</summary>
        public string state { get; private set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            m_Clip = FindClip(stateName);
            m_Time = m_Clip == null ? 0f : m_Clip.length * normalizedTime;
            playing.Remove(this);
            if (m_Clip != null) playing.Add(this);
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        static List<Clip> Clips()
        {
            if (clips == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "AnimationClips.json");
                clips = File.Exists(path) ? JsonSerializer.Deserialize<List<Clip>>(File.ReadAllText(path)) : new List<Clip>();
            }
            return clips;
        }

        /// <summary>Plays the default state of a script's object, if the clip data gives the script one.</summary>
        internal static void PlayOnEnable(Behaviour b)
        {
            Clip clip = Clips().Find(c => c.onEnable && c.component == b.GetType().Name);
            if (clip == null) return;
            Animator animator = b.m_GameObject.GetComponent<Animator>() ?? (Animator)b.m_GameObject.AddComponent(typeof(Animator));
            animator.Play(clip.state);
        }

        Clip FindClip(string stateName)
        {
            foreach (Clip clip in Clips())
            {
                if (clip.state != stateName) continue;
                if (clip.component == null) return clip;
                foreach (Component c in m_GameObject.m_Components)
                {
                    if (c.GetType().Name == clip.component) return clip;
                }
            }
            return null;
        }

        /// <summary>Advances the clip; the events it passes, and at its end the rest, are sent to the object's scripts.</summary>
        internal static void Tick(float dt)
        {
            foreach (Animator a in playing.ToArray())
            {
                if (!a)
                {
                    playing.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled) continue;
                Clip clip = a.m_Clip;
                float before = a.m_Time;
                a.m_Time += dt * a.speed;
                bool ended = a.m_Time >= clip.length;
                if (ended) playing.Remove(a);
                foreach (Event ev in clip.events ?? new Event[0])
                {
                    float at = ev.time ?? clip.length;
                    if (at < before || (at >= a.m_Time && !ended)) continue;
                    foreach (Component c in a.m_GameObject.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour && c) Host.Send(c, ev.method);
                    }
                }
            }
        }
    }
}
