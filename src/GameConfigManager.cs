/*
 * Loads a line-based key=value text file from StreamingAssets with WWW inside a coroutine, and
 * stores the isOnline, logicServer and assetServer values it finds. Callers start LoadConfig and
 * read the properties in its callback. Until then, isOnline is false and both server strings are
 * null.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using System;
using Utility;

public class GameConfigManager : Singleton<GameConfigManager>
{
    private string gameConfigPath = "";

	private bool m_isOnline = false;
    private string m_logicServer;
    private string m_assetServer;


    public GameConfigManager()
    {
		gameConfigPath = Utility.UtilTools.CombineString(new string[] { Application.streamingAssetsPath ,"/GameConfig.text"});
    }


	public bool isOnline 
	{

		get 
		{
			return m_isOnline;
		}


		set 
		{
			m_isOnline = value;
		
		}
	}

    public string logicServer
    {
        get
        {
            return m_logicServer;
        }
    }

    public string assetServer
    {
        get
        {
            return m_assetServer;
        }
    }

    public void LoadConfig(Action callBack)
    {
        
        // Load yields while WWW is not done, so it can span several frames and its results should
        // be read only in callBack.
        StaticUpdater.Instance.StartCoroutine(Load(callBack));
    }

    /// <summary>
    /// 加载GameConfig文档
    /// </summary>
    private IEnumerator Load(Action callBack)
    {
        Debug.Log(gameConfigPath);
        WWW loader = new WWW(gameConfigPath);
        while (!loader.isDone)
        {
            yield return 0;
        }

        // On an error, callBack is never invoked and the stored values stay as they were.
        if (!string.IsNullOrEmpty(loader.error))
        {
            Debug.LogError(Application.streamingAssetsPath + "文件不存在" + gameConfigPath);
            Debug.LogError(loader.error);
            loader.Dispose();
            yield break;
        }
        {
            string[] loaded_text = loader.text.Split('\n');
            loader.Dispose();
            for (int t = 0; t < loaded_text.Length; t++)
            {
                // Blank lines and lines whose first two characters are // are skipped. The check
                // runs before \r is removed, so a line holding only \r gets past it and then
                // matches no key.
                if (loaded_text[t] == null || loaded_text[t] == "" || (loaded_text[t].IndexOf("//") == 0))
                {
                    continue;
                }
                loaded_text[t] = loaded_text[t].Replace("\r", "");
                // Only the text between the first and second '=' becomes the value, e.g.
                // "logicServer=a=b" stores "a". A value that bool.Parse rejects for isOnline
                // throws out of the coroutine.
                string[] keyMessage = loaded_text[t].Split('=');
                if (keyMessage[0].Equals("isOnline"))
                {
                    m_isOnline = bool.Parse(keyMessage[1]);
                }
                else if (keyMessage[0].Equals("logicServer"))
                {
                    m_logicServer = keyMessage[1];
                }
                else if (keyMessage[0].Equals("assetServer"))
                {
                    m_assetServer = keyMessage[1];
                }
            }

            if (callBack != null)
            {
                callBack();
                Debug.Log("完成");
            }
        }
        Debug.Log("完成");
    }
}
