// Part of the Unity engine stand-in: an Animator that only records what it is told, to be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();
        readonly List<string> pending = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public string CurrentState { get; private set; }
        public float speed = 1;
        public bool applyRootMotion;

        public void SetTrigger(string name) { Triggers.Add(name); if (!pending.Contains(name)) pending.Add(name); }
        public void ResetTrigger(string name) { pending.Remove(name); }
        public bool GetTrigger(string name) { return pending.Contains(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        /// <summary>
        /// Only records the state name; layer and normalizedTime are ignored and no animation
        /// plays, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { CurrentState = stateName; }
    }
}
