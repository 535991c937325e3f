using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities.Custom;

/// <summary>
/// Loads scenes, prefabs and sprites from the asset bundles named by their tags, a frame later as
/// Unity's loads come, calling back when they are there.
/// </summary>
public static class LoadAssetBundle
{
    public static void LoadScene(string tag, string sceneName, Action onLoaded = null, float delay = 0f)
    {
        MonoInstance.Instance.StartCoroutine(LoadingScene(sceneName, onLoaded, delay));
    }

    static IEnumerator LoadingScene(string sceneName, Action onLoaded, float delay)
    {
        if (delay > 0f) yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
        yield return null;
        if (onLoaded != null) onLoaded();
    }

    /// <summary>
    /// Calls back with a new copy of the named prefab, or calls onFailed.
    /// </summary>
    public static void LoadPrefab(string tag, string prefabName, Action<GameObject> onLoaded, Action onFailed = null)
    {
        MonoInstance.Instance.StartCoroutine(Loading<GameObject>(tag, prefabName, prefab => onLoaded(UnityEngine.Object.Instantiate(prefab)), onFailed));
    }

    public static void LoadSpriteToAtlas(string tag, string atlasName, string spriteName, Action<Sprite> onLoaded)
    {
        MonoInstance.Instance.StartCoroutine(Loading<Sprite>(tag, spriteName, onLoaded, null));
    }

    static IEnumerator Loading<T>(string tag, string name, Action<T> onLoaded, Action onFailed) where T : UnityEngine.Object
    {
        yield return null;
        T asset = AssetBundle.LoadFromFile(tag).LoadAsset<T>(name);
        if (asset != null) onLoaded(asset);
        else if (onFailed != null) onFailed();
    }
}
