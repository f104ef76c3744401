/*
 * Stand-in for Unity's audio mixer (UnityEngine.Audio): an asset with named groups and exposed
 * float parameters that SetFloat and GetFloat reach by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(string name) { this.name = name; }
    }

    public class AudioMixer : Object
    {
        readonly AudioMixerGroup[] groups;
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer(string name, string[] groupNames, string[] exposedParameters)
        {
            this.name = name;
            groups = groupNames.Select(g => new AudioMixerGroup(g)).ToArray();
            foreach (var p in exposedParameters) parameters[p] = 0f;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.Where(g => g.name == subPath).ToArray();
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
