/*
 * On Start, parses the assigned TextAsset as a JSON object that maps each key to an array of
 * objects, and logs each element's name field.
 */
using UnityEngine;
using LitJson;

public class JsonLoader : MonoBehaviour
{
    public TextAsset m_textAsset;

    private LitJson.JsonData m_jsonRoot;

    void Start()
    {
        if (m_textAsset != null)
        {
            m_jsonRoot = LitJson.JsonMapper.ToObject(m_textAsset.text);
            foreach (string jsonKey in m_jsonRoot.Keys)
            {
                for (int i = 0; i < m_jsonRoot[jsonKey].Count; i++)
                {
                    Debug.Log(m_jsonRoot[jsonKey][i]["name"].ToString());
                }
            }
        }
    }

}
