/*
 * Drag-and-drop handler on each equipment cell that moves the whole equipment piece rather than
 * the single cell. When a drag starts, it saves the piece's parent and local position and disables
 * the colliders of all its cells. On release it restores the colliders and reads the drop surface.
 * A destroy target removes the equipment. An empty slot or another equipment's cell yields a
 * target point for EquipmentControler.DragIn. If placement is refused, the saved parent and
 * position are restored. The piece is found as the cell's parent at each drag start.
 */
using UnityEngine;
using Utility;

public class EquipmentEachDragControler : UIDragDropItem
{
    public EquipmentEachBoxUIObj uiobj;
    public EquipmentUIObj equipmentObj;

    public EquipmentEachBox info
    {
        get { return uiobj.info; }
    }

    public Equipment equipment
    {
        get
        {
            return equipmentObj.info;
        }
    }

    private Vector3 dragStartVec3;
    private Transform dragStartParent;

    protected override void Awake()
    {
        base.Awake();
        uiobj = GetComponent<EquipmentEachBoxUIObj>();
    }

    protected override void OnDragDropStart()
    {
        // Replacing mTrans with the piece's transform makes the base re-parenting and positioning
        // below act on the whole equipment.
        equipmentObj = transform.parent.GetComponent<EquipmentUIObj>();
        mTrans = equipmentObj.transform;

        dragStartVec3 = equipmentObj.transform.localPosition;
        dragStartParent = equipmentObj.transform.parent;

        // Tell the UI Root that we're being dragged
        if (!draggedItems.Contains(this)) draggedItems.Add(this);

        // Disable the drag scroll view
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        // With every cell of the dragged piece non-colliding, the release reports the slot or cell
        // underneath rather than the piece itself.
        for (int i = 0; i < equipmentObj.objs.Count; i++)
        {
            var other = equipmentObj.objs[i].GetComponent<EquipmentEachDragControler>();
            if (other.mCollider != null)
            {
                other.mCollider.enabled = false;
            }


        }

        // Remember the parent
        mParent = mTrans.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);

        // Re-parent the item

        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;

        // Adjust the position and depth to be in the correct panel
        Vector3 pos = mTrans.localPosition;
        pos.z = 0f;
        mTrans.localPosition = pos;


        // Disable all spring position components
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) tp.enabled = false;

        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;

        // Notify the widgets that the parent has changed

        NGUITools.MarkParentAsChanged(mTrans.gameObject);
        if (mTable != null) mTable.repositionNow = true;

        Utility.SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("dragEquipment");
    }

    /// <summary>
    /// The surface is read after the base release logic; a release over no surface snaps back.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (!cloneOnDrag)
        {

            foreach (UIDragScrollView drag in GetComponentsInChildren<UIDragScrollView>()) drag.scrollView = null;
            // Enable the collider


            for (int i = 0; i < equipmentObj.objs.Count; i++)
            {
                // Colliders are switched back on for every cell, undoing the loop in
                // OnDragDropStart.
                var other = equipmentObj.objs[i].GetComponent<EquipmentEachDragControler>();
                if (other.mCollider != null)
                {
                    other.mCollider.enabled = true;
                }


            }


            UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

            if (container != null)
            {
                mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
                Vector3 pos = mTrans.localPosition;
                pos.z = 0f;
                mTrans.localPosition = pos;
            }
            else
            {
                mTrans.parent = mParent;
            }
            mParent = mTrans.parent;

            // Re-enable the drag scroll view
            if (mDragScrollView != null)
            {
                // Delay enabling of the drag scroll view as scroll views are using LateUpdate() instead of Update().
                Invoke("EnableDragScrollView", 0.001f);
            }

            // Notify the widgets that the parent has changed
            NGUITools.MarkParentAsChanged(gameObject);

            if (mTable != null) mTable.repositionNow = true;
        }
        else
        {
            NGUITools.Destroy(gameObject);
        }

        // OnDragDropEnd runs before the game checks below, so the piece is already parented by the
        // base rules when it is destroyed or snapped back.
        OnDragDropEnd();

        // Destroying removes the equipment from the controller and returns the piece to the pool.
        // If this was the pending new piece, the popup is also closed.
        if (surface != null && surface.CompareTag("EquipDestory"))
        {
            PlayerEntity.instanse.equipmentControler.RemoveEquip(equipment);
            Singleton<ObjectPoolManager>.Instance.Recycle(equipmentObj);
            Utility.SingletonMonoBehaviour<BoxMapManager>.Instance.equipmentPanel.JugNewEquipmentDistory(equipment);
            Utility.SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("destory");
            return;
        }


        var empty = surface != null ? surface.GetComponent<EmptyBoxUIObj>() : null;
        var each = surface != null ? surface.GetComponent<EquipmentEachBoxUIObj>() : null;

        bool isCanDrag = false;
        Vector2Int vector2 = Vector2Int.zero;
        bool isbag = false;
        int index = 0;

        if (empty != null)
        {
            // An empty slot supplies its point and grid directly.
            vector2 = empty.point;
            isbag = empty.isbag;



        }
        else if (each != null)
        {
            // Over another equipment's cell, the point is that cell's offset plus its owner's
            // origin. CheckEachBox picks the grid: 1 means the bag, and a negative result blocks
            // placement.
            vector2 = each.info.pointVec2 + each.transform.parent.GetComponent<EquipmentUIObj>().info.point;

            index = PlayerEntity.instanse.equipmentControler.CheckEachBox(each.info);
            isbag = index == 1;

        }


        if (empty != null || each != null)
        {
            if (index>=0)
            {
                // Subtracting the grabbed cell's offset turns the drop point into the piece's
                // origin. For example, grabbing the cell at offset (1,0) and dropping it on slot
                // (3,2) asks DragIn for origin (2,2).
                vector2 -= info.pointVec2;

                
                isCanDrag= PlayerEntity.instanse.equipmentControler.DragIn(vector2, this.equipment, isbag );

            }


        }

        // A failed placement snaps back to the saved parent and local position.
        if (!isCanDrag)
        {
            equipmentObj.transform.parent = dragStartParent;
            equipmentObj.transform.localPosition = dragStartVec3;
        }
        else
        {
            // On success, the panel re-parents the piece to the chosen grid and positions it from
            // its stored point.
            Utility.SingletonMonoBehaviour<BoxMapManager>.Instance.equipmentPanel.SetObjToPoint(equipmentObj, isbag);
        }

        Utility.SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("dragEquipment");

    }
}
