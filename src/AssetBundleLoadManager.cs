using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utility;

/// <summary>
/// One asset load; the callback gets the asset and userData. With multiPrefabInstances the loaded
/// asset is kept and shared by every later load of that name.
/// </summary>
public class LoadResourceTask
{
    public string assetName;
    public object userData;
    public Action<UnityEngine.Object, object> callBack;
    public bool multiPrefabInstances;
}

public class AssetBundleLoadManager : SingletonMonoBehaviour<AssetBundleLoadManager>
{
    private Dictionary<string, UnityEngine.Object> m_sharedAssets = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Reads GameConfig first, since it says where the assets come from.
    /// </summary>
    public void InitAssetsManager(Action callBack)
    {
        Singleton<GameConfigManager>.Instance.LoadConfig(callBack);
    }

    /// <summary>
    /// Loads the named asset from StreamingAssets, or from assetServer when the config is online:
    /// images as Texture2D, ".wav" as AudioClip, anything else as TextAsset. The callback runs in a
    /// later frame. Gives null for a local asset that is not there.
    /// </summary>
    public LoadResourceTask AddAssetTask(string assetName, Action<UnityEngine.Object, object> callBack, object userData = null)
    {
        var config = Singleton<GameConfigManager>.Instance;
        string path = config.isOnline ? config.assetServer + assetName : Path.Combine(Application.streamingAssetsPath, assetName);
        if (!config.isOnline && !File.Exists(path) && !m_sharedAssets.ContainsKey(assetName))
        {
            return null;
        }
        var task = new LoadResourceTask { assetName = assetName, userData = userData, callBack = callBack };
        StartCoroutine(Load(task, path));
        return task;
    }

    private IEnumerator Load(LoadResourceTask task, string path)
    {
        yield return 0;
        UnityEngine.Object asset;
        if (!m_sharedAssets.TryGetValue(task.assetName, out asset))
        {
            WWW loader = new WWW(path);
            while (!loader.isDone)
            {
                yield return 0;
            }
            if (!string.IsNullOrEmpty(loader.error))
            {
                Debug.LogError(path + " " + loader.error);
                yield break;
            }
            asset = MakeAsset(task.assetName, loader.bytes);
            if (task.multiPrefabInstances)
            {
                m_sharedAssets[task.assetName] = asset;
            }
        }
        task.callBack?.Invoke(asset, task.userData);
    }

    private UnityEngine.Object MakeAsset(string assetName, byte[] bytes)
    {
        string name = Path.GetFileNameWithoutExtension(assetName);
        switch (Path.GetExtension(assetName).ToLowerInvariant())
        {
            case ".png":
            case ".jpg":
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                texture.name = name;
                return texture;
            case ".wav":
                // A PCM wave: 16-bit samples after a 44-byte header that gives channels and rate.
                int channels = Math.Max(1, (int)BitConverter.ToInt16(bytes, 22));
                return AudioClip.Create(name, (bytes.Length - 44) / 2 / channels, channels, BitConverter.ToInt32(bytes, 24), false);
            default:
                return new TextAsset(System.Text.Encoding.UTF8.GetString(bytes)) { name = name };
        }
    }
}
