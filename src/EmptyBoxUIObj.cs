/*
 * Grid slot marker holding its cell point and bag flag, both set by EquipmentPanel.Awake.
 */
using UnityEngine;

public class EmptyBoxUIObj : MonoBehaviour
{

    public Vector2Int point;
    public bool isbag;
}
