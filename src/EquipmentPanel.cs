/*
 * Manages the equipped grid, the bag grid and the popup for newly gained equipment. InitPanel
 * builds pooled pieces from EquipmentControler's two lists. OpenNewEquipmentPanel shows the new
 * piece, raises both panel depths and opens the bag, which cannot close while that piece is
 * pending. The pending piece ends by being placed, discarded or closed without placing. The stored
 * callback runs only when the popup closes with nothing pending.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentPanel : MonoBehaviour
{
    public UIPanel equipmentsPanel;
    public UIPanel bagPanel;
    public UIPanel newequipPanel;
    public UIGrid equipGrid;
    public UIGrid bagGrid;

    private int wx => EquipmentControler.wx;
    private int bagwx => EquipmentControler.bagwx;

    private EquipmentControler equipCtrl => PlayerEntity.instanse.equipmentControler;

    public List<EmptyBoxUIObj> equipEmptys;

    public List<EmptyBoxUIObj> bagEmptys;

    public GameObject equipObj;

    public UIPlayTween equipPoint;
    private bool isOpen;

    public TweenPosition tp;

    private Equipment newEquip;
    private EquipmentUIObj newEquipObj;
    private System.Action callback;

    public GameObject guideOBJ;
    private void Awake()
    {
        // Slots are numbered row by row from the top row down. With wx 3 and wy 3, slot 4 gets
        // point (1,1), because row 0 is the bottom.
        for (int i = 0; i < equipEmptys.Count; i++)
        {
            equipEmptys[i].isbag = false;
            equipEmptys[i].point = new Vector2Int(i % wx, EquipmentControler.wy - 1 - i / wx);
        }
        for (int i = 0; i < bagEmptys.Count; i++)
        {
            bagEmptys[i].isbag = true;
            bagEmptys[i].point = new Vector2Int(i % wx, EquipmentControler.bagwy - 1 - i / bagwx);
        }
    }

    /// <summary>
    /// Example: point (2,1) with cells 100 wide and 100 high gives local (200,100). The equipped
    /// grid's cell size is used for both grids.
    /// </summary>
    public Vector3 GetLocpoint(Vector2Int vector2Int)
    {
        Vector3 pos = new Vector3(equipGrid.cellWidth * vector2Int.x, equipGrid.cellHeight * vector2Int.y);
        return pos;
    }


    public void InitPanel()
    {
        // The equipment prefab's pool is made dormant before both grids are rebuilt from the
        // controller's lists.
        Singleton<ObjectPoolManager>.Instance.DormantPool(equipObj.name);
        for (int i = 0; i < equipCtrl.equipments.Count; i++)
        {
            var temp = (EquipmentUIObj)Singleton<ObjectPoolManager>.Instance.Acquire(equipObj, equipGrid.transform);

            temp.InitObj(equipCtrl.equipments[i]);
            SetObjToPoint(temp, false);


        }
        for (int i = 0; i < equipCtrl.bagEquipments.Count; i++)
        {
            var temp = (EquipmentUIObj)Singleton<ObjectPoolManager>.Instance.Acquire(equipObj, bagGrid.transform);

            temp.InitObj(equipCtrl.bagEquipments[i]);
            SetObjToPoint(temp, true);
        }
        equipPoint.gameObject.SetActive(false);
    }

    public void OpenNewEquipmentPanel(Equipment equipment, System.Action callback)
    {

        // The guide shows only when both the equipped list and the bag list are empty.
        guideOBJ.SetActive(PlayerEntity.instanse.equipmentControler.equipments.Count==0
            && PlayerEntity.instanse.equipmentControler.bagEquipments.Count==0);

        this.callback = callback;
        newEquip = equipment;
        newequipPanel.gameObject.SetActive(true);
        equipPoint.gameObject.SetActive(true);
        var temp = (EquipmentUIObj)Singleton<ObjectPoolManager>.Instance.Acquire(equipObj, equipPoint.transform);
        temp.InitObj(equipment);
        temp.transform.localPosition = Vector3.zero;

        equipPoint.Play(true);

        // Depths 6 and 7 lift both grids above their normal 4 and 2 while the new piece is being
        // placed.
        this.bagPanel.depth = 6;
        this.equipmentsPanel.depth = 7;

        BagStageChange(true);


        newEquipObj = temp;


    }

    public void JugNewEquipmentDistory(Equipment eq)
    {
        if (newEquip == eq)
        {
            newEquip = null;
            CloseNewEquipmentPanel();

        }
    }

    public void CloseNewEquipmentPanel()
    {
        // Closing with the piece still pending returns its preview to the pool and skips the
        // callback. Otherwise the piece was placed or discarded, and the callback runs.
        if (newEquip != null)
        {

            Singleton<ObjectPoolManager>.Instance.Recycle(newEquipObj);
            newEquip = null;

        }
        else
        {
            callback?.Invoke();
        }

        this.bagPanel.depth = 4;
        this.equipmentsPanel.depth = 2;
        newequipPanel.gameObject.SetActive(false);
        BagStageChange(false);
    }

    public void SetObjToPoint(EquipmentUIObj obj, bool isbag)
    {
        // Placing the pending piece clears newEquip first, so CloseNewEquipmentPanel takes the
        // callback branch.
        if (obj.info == newEquip)
        {


            newEquip = null;
            CloseNewEquipmentPanel();
        }


        obj.transform.parent = isbag ? bagGrid.transform : equipGrid.transform;
        obj.transform.localPosition = GetLocpoint(obj.info.point);

        NGUITools.MarkParentAsChanged(gameObject);
    }
    public void BagStageChange(bool isOpen)
    {
        // Closing is refused while a new piece waits, which keeps the bag open until that piece is
        // placed or discarded.
        if (!isOpen && newEquip != null)
        {
            return;
        }

        this.isOpen = isOpen;

        tp.enabled = true;

        if (isOpen)
        {
            tp.PlayForward();
        }
        else
        {
            tp.PlayReverse();
        }
    }

    public void BagStageChange_Click()
    {
        BagStageChange(!isOpen);

        Utility.SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("ui_open");
    }

    public void OnClick_Destory()
    {
        // Clearing newEquip before closing makes the discard button run the callback as well.
        if (newEquip != null)
        {

            Singleton<ObjectPoolManager>.Instance.Recycle(newEquipObj);
            newEquip = null;

        }
        CloseNewEquipmentPanel();

    }
}
