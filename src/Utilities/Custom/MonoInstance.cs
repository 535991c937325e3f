using UnityEngine;

namespace Utilities.Custom
{
    /// <summary>
    /// The shared coroutine runner of the plain classes (controllers, network), kept across scenes.
    /// Each frame it also hands the network's received messages on.
    /// </summary>
    public class MonoInstance : MonoBehaviour
    {
        static MonoInstance instance;

        public static MonoInstance Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("MonoInstance");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MonoInstance>();
                }
                return instance;
            }
        }

        void Update()
        {
            global::Network.Network.Update();
        }
    }
}
