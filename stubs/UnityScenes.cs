// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement) and audio mixer
// (UnityEngine.Audio). The example registers how each scene is made, by build index and name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, (string name, Action make)> scenes = new Dictionary<int, (string, Action)>();

        public static void Register(int buildIndex, string name, Action make) => scenes[buildIndex] = (name, make);
        public static Scene GetSceneByBuildIndex(int index) => new Scene { buildIndex = index, name = scenes[index].name };

        public static bool SetActiveScene(Scene scene) => true;

        /// <summary>Every object goes, then the scene is made anew.</summary>
        public static void LoadScene(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name)
                {
                    Engine.Clear();
                    Engine.Build(s.Value.make);
                    return;
                }
            throw new ArgumentException("Scene '" + name + "' is not in the build.");
        }

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) =>
            new AsyncOperation(() => Engine.Build(scenes[index].make));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
