// The Player's scene table: for each scene the code loads, the project scripts at the scene's root and
// the lengths of the lists that the scene's art and parts would give.
using System;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using View.ConnectingView;
using View.DialogEx;

namespace Player
{
    public static class Scenes
    {
        public const string First = TagAssetBundle.SceneName.HOME_SCENE;

        static readonly Dictionary<string, Type[]> roots = new Dictionary<string, Type[]>
        {
            [TagAssetBundle.SceneName.HOME_SCENE] = new[] { typeof(DialogExViewScript), typeof(ConnectingViewScript) },
        };

        static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
        {
        };

        /// <summary>Makes the engine stand-in build scenes from this table.</summary>
        public static void Install()
        {
            Host.SceneBuilder = Build;
            foreach (var pair in lengths) Host.ListLengths[pair.Key] = pair.Value;
        }

        static void Build(string name)
        {
            Type[] scripts;
            if (!roots.TryGetValue(name, out scripts))
            {
                Debug.LogError("Scene '" + name + "' is not in the Player's scene table");
                return;
            }
            foreach (Type script in scripts) Host.CreateSceneObject(script.Name, script);
        }
    }
}
