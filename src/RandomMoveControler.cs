using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// Flies the numbers of one element (id 1 to 5) from where they are gained to the box they add to.
/// </summary>
public class RandomMoveControler : MonoBehaviour
{
    public static Dictionary<int, RandomMoveControler> map = new Dictionary<int, RandomMoveControler>();

    public int id;
    public GameObject numObj;
    public float moveTime = 1;
    public float spread = 60;

    private void Awake()
    {
        map[id] = this;
    }

    /// <summary>
    /// Hidden, the flights stop, so their numbers go back to the pool.
    /// </summary>
    private void OnDisable()
    {
        Singleton<ObjectPoolManager>.Instance.DormantPool(numObj.name);
    }

    /// <summary>
    /// A pooled label "str+value" leaves from, swings out towards a random point beside it and lands
    /// on target, where callback runs and the label goes back to the pool.
    /// </summary>
    public void ShowAnimation(int value, Vector3 from, Transform target, System.Action callback, string str)
    {
        var num = Singleton<ObjectPoolManager>.Instance.Acquire(numObj, transform);
        var label = num.myTran.GetComponent<UILabel>();
        label.text = str + "+" + value;
        label.color = GlobleHelper.GetColor(id);
        num.myTran.position = from;
        var side = from + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread));
        StartCoroutine(Move(num, side, target, callback));
    }

    private IEnumerator Move(MonoBehaviourPoolBasic num, Vector3 side, Transform target, System.Action callback)
    {
        var from = num.myTran.position;
        for (float time = 0; time < moveTime; time += Time.deltaTime)
        {
            float t = time / moveTime;
            var a = from + (side - from) * t;
            var b = side + (target.position - side) * t;
            num.myTran.position = a + (b - a) * t;
            yield return 0;
        }
        num.myTran.position = target.position;
        callback?.Invoke();
        Singleton<ObjectPoolManager>.Instance.Recycle(num);
    }
}
