// Stand-in for the NGUI asset's drag and drop: UIDragDropItem with the protected state and the
// OnDragDropStart/Release/End steps that a script overrides, UIDragDropContainer, UIDragDropRoot,
// UIDragScrollView, UIScrollView and SpringPosition. In place of a pointer the host calls
// StartDragging to pick an item up and StopDragging to let it go over a surface.
using System.Collections.Generic;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

    public bool cloneOnDrag;

    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected UIRoot mRoot;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected UIDragScrollView mDragScrollView;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    public void StartDragging()
    {
        OnDragDropStart();
    }

    public void StopDragging(GameObject surface)
    {
        OnDragDropRelease(surface);
    }

    /// <summary>Picks the item up: its collider goes off and it moves under the drag root.</summary>
    protected virtual void OnDragDropStart()
    {
        if (!draggedItems.Contains(this)) draggedItems.Add(this);
        if (mCollider != null) mCollider.enabled = false;
        mParent = mTrans.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
    }

    /// <summary>Lets go: into the surface's container if it has one, else back where it came from.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mCollider != null) mCollider.enabled = true;
        var container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        mTrans.parent = container != null ? (container.reparentTarget != null ? container.reparentTarget : container.transform) : mParent;
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd()
    {
        draggedItems.Remove(this);
    }

    protected void EnableDragScrollView()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}

public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable()
    {
        root = transform;
    }

    void OnDisable()
    {
        if (root == transform) root = null;
    }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class SpringPosition : MonoBehaviour
{
}
