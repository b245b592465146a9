/*
 * NGUI texture widget whose spriteName setter loads "<name>.png" through AssetBundleLoadManager
 * and assigns it in the load callback. Null or empty names, and "-1", load the default 0000.png
 * instead.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/MyUITexture")]
public class MyUITexture : UITexture
{

    string m_spriteName;
    public string spriteName
    {
        get
        {
            return m_spriteName;
        }
        set
        {

            if (string.IsNullOrEmpty(value))
                DefaultIcon(this);
            else
            {
                // Setting the same name again reloads only if the texture has been cleared.
                if (m_spriteName == value && mainTexture != null)
                    return;
                SetMainTextureFromBundle(this, value);
            }

            m_spriteName = value;
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="target"></param>
    /// <param name="iconName"></param>
    void SetMainTextureFromBundle(UITexture target, string iconName)
    {
        if (iconName == null || iconName == "" || iconName == "-1")
        {
            DefaultIcon(target);
            return;
        }

        LoadResourceTask loadTask = AssetBundleLoadManager.Instance.AddAssetTask(iconName + ".png", (asset, userData) =>
        {

            target.mainTexture = asset as Texture2D;
            // MakePixelPerfect resizes the widget to the loaded texture. The default-icon path
            // skips this, so there the widget keeps its size.
            target.MakePixelPerfect();

        });
        if (loadTask != null)
        {
            loadTask.multiPrefabInstances = true;
        }
        else
        {
            // A null task only logs this warning, and the current texture is left as it was.
            Debug.LogWarning("No tex: " + iconName);
        }
    }
    /// <summary>
    /// 默认
    /// </summary>
    /// <param name="target"></param>
    void DefaultIcon(UITexture target)
    {
        LoadResourceTask loadTask = AssetBundleLoadManager.Instance.AddAssetTask("0000.png", (asset, userData) =>
        {
            target.mainTexture = asset as Texture2D;

        });
        if (loadTask != null)
        {
            loadTask.multiPrefabInstances = true;
        }
    }

    //销毁贴图
    public void Dispose()
    {
        // Only drops the widget's reference to the texture; the texture itself is not destroyed
        // here.
        mainTexture = null;
    }
    void OnDestroy()
    {
        Dispose();
    }

}
