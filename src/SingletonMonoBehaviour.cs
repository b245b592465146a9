using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The scene's component of this type, found even while its object is hidden; when the scene has
    /// none, one is made on a new object.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_instance;

        public static T Instance
        {
            get
            {
                if ((Object)m_instance == null)
                {
                    m_instance = FindObjectOfType<T>(true);
                    if ((Object)m_instance == null)
                    {
                        m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return m_instance;
            }
        }
    }
}
