/*
 * A pooled trail that walks a path of grid cells. StartMove places it at points[startCrossStep]
 * with that step's color, clears the trail and starts Move. Move glides linearly to each later
 * point in moveTime and takes that point's type color on arrival. After the last point it runs
 * endAction and recycles itself after 1.1 times the trail's time, by which point the trail's
 * points have expired.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Excel2Json;
using Utility;

public class TrailRendererObj : MonoBehaviourPoolBasic
{
    public TrailRenderer tr;

    public float moveTime { get { return SingletonMonoBehaviour<BoxMapManager>.Instance.cbaS.movetime; } }

    UIGrid grid { get { return SingletonMonoBehaviour<BoxMapManager>.Instance.equipmentPanel.equipGrid;} }

    public void SetColor(int id)
    {
        var c = GlobleHelper.GetColor(id);
        SetColor(c);
    }

    public void SetColor(Color color)
    {
        tr.startColor = color;
        tr.endColor = color;
    }

    Vector3 GetLocalPoint(Vector2Int p)
    {
        // Cell coordinates are scaled by the grid cell size: with cellWidth and cellHeight of 100,
        // point (2,-1) maps to (200,-100).
        return new Vector3(grid.cellWidth * p.x, grid.cellHeight * p.y);
    }

    public void StartMove(List<BoxType> types, List<Vector2Int> points, int startCrossStep, System.Action endAction)
    {
        // types is indexed with the same steps as points, so it must be at least as long.
        SetColor((int)types[startCrossStep]);
        transform.localPosition = GetLocalPoint(points[startCrossStep]);
        // Clearing after the jump keeps the trail from drawing a streak from its previous
        // position.
        tr.Clear();
        StartCoroutine(Move(types, points, startCrossStep, endAction));
    }

    public IEnumerator Move(List<BoxType> types, List<Vector2Int> points, int startCrossStep, System.Action endAction)
    {
        var start = transform.localPosition;
        for (int i = (1 + startCrossStep); i < points.Count; ++i)
        {
            // Each segment starts from the actual position, so any overshoot on the last frame of
            // a segment carries into the next one.
            start = transform.localPosition;
            var end = GetLocalPoint(points[i]);
            var time = 0f;
            while (true)
            {
                time += Time.deltaTime;
                transform.localPosition = (end - start) * (time / moveTime)+start;
                if (time >= moveTime) break;
                yield return 0;
            }

            SetColor((int)types[i]);
        }

        endAction?.Invoke();

        Singleton<TimerManager>.Instance.AddTimer(tr.time * 1.1f, () =>
        {
            Singleton<ObjectPoolManager>.Instance.Recycle(this);

        }, Timer.TimerType.GameTimeUpdate);
    }
}
