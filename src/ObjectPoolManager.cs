using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// An object the pool hands out; poolName is the name of the prefab it was made from.
    /// </summary>
    public interface IPoolObject
    {
        string poolName { get; set; }
        Transform myTran { get; }
    }

    public class MonoBehaviourPoolBasic : MonoBehaviour, IPoolObject
    {
        public string poolName { get; set; }

        public Transform myTran
        {
            get { return transform; }
        }
    }

    /// <summary>
    /// Pools clones by prefab name: a recycled object is hidden under the pool's own object until it is
    /// acquired again.
    /// </summary>
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        private Dictionary<string, List<IPoolObject>> m_used = new Dictionary<string, List<IPoolObject>>();
        private Dictionary<string, List<IPoolObject>> m_free = new Dictionary<string, List<IPoolObject>>();
        private Transform m_poolRoot;

        private List<IPoolObject> GetList(Dictionary<string, List<IPoolObject>> lists, string poolName)
        {
            if (!lists.ContainsKey(poolName))
            {
                lists.Add(poolName, new List<IPoolObject>());
            }
            return lists[poolName];
        }

        /// <summary>
        /// Reuses a recycled object of the prefab when there is one, else clones the prefab; either way
        /// it comes back active under parent.
        /// </summary>
        public MonoBehaviourPoolBasic Acquire(GameObject prefab, Transform parent)
        {
            var free = GetList(m_free, prefab.name);
            MonoBehaviourPoolBasic obj;
            if (free.Count > 0)
            {
                obj = (MonoBehaviourPoolBasic)free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                obj.myTran.SetParent(parent, false);
                obj.gameObject.SetActive(true);
            }
            else
            {
                obj = Object.Instantiate(prefab, parent).GetComponent<MonoBehaviourPoolBasic>();
                obj.poolName = prefab.name;
            }
            GetList(m_used, prefab.name).Add(obj);
            return obj;
        }

        /// <summary>
        /// An object that is not out of the pool, or already back, is left alone.
        /// </summary>
        public void Recycle(IPoolObject obj)
        {
            if (obj == null || !GetList(m_used, obj.poolName).Remove(obj))
            {
                return;
            }
            if (m_poolRoot == null)
            {
                m_poolRoot = new GameObject("ObjectPool").transform;
            }
            obj.myTran.gameObject.SetActive(false);
            obj.myTran.SetParent(m_poolRoot, false);
            GetList(m_free, obj.poolName).Add(obj);
        }

        /// <summary>
        /// Recycles every object of that pool that is out.
        /// </summary>
        public void DormantPool(string poolName)
        {
            foreach (var obj in GetList(m_used, poolName).ToArray())
            {
                Recycle(obj);
            }
        }
    }
}
