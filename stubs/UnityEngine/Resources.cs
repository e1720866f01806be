// Stand-in for the Unity engine's Resources (not the real engine): the assets the host registered
// with Engine.RegisterResource(path, asset); a path has no file extension, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var r in Engine.s_Resources)
                if (r.Key == path && systemTypeInstance.IsInstanceOfType(r.Value) && r.Value) return r.Value;
            return null;
        }

        /// <summary>Every asset of that type registered under "folder/..." (all of them for "").</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefix = path.Length == 0 || path.EndsWith("/") ? path : path + "/";
            var found = new List<Object>();
            foreach (var r in Engine.s_Resources)
                if ((r.Key == path || r.Key.StartsWith(prefix)) && systemTypeInstance.IsInstanceOfType(r.Value) && r.Value) found.Add(r.Value);
            Array arr = Array.CreateInstance(systemTypeInstance, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
        public static T[] LoadAll<T>(string path) where T : Object => (T[])LoadAll(path, typeof(T));
    }
}
