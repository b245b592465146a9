/*
 * Each frame, rebuilds a mesh from the vertices' local positions. x and y drive the triangulation,
 * while the full positions, z included, become the mesh vertices. The mesh and material are then
 * set on this object's MeshFilter and MeshRenderer.
 */
using UnityEngine;

public class PolygonDrawer : MonoBehaviour
{
    public Material material;
    public Transform[] vertices;

    MeshRenderer mRenderer;
    MeshFilter mFilter;
    Mesh msh;

    void Start()
    {
        //根据可见顶点集合重绘对应网格
        Draw();
    }

    void Update()
    {
        //根据可见顶点集合重绘对应网格
        Draw();
    }
    [ContextMenu("Draw")]
    public void Draw()
    {
        Vector2[] vertxs = new Vector2[vertices.Length];
        Vector3[] vertxs3 = new Vector3[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 pos = vertices[i].localPosition;
            vertxs[i] = new Vector2(pos.x, pos.y);
            vertxs3[i] = pos;
        }
        Triangulator tr = new Triangulator(vertxs);
        // The indices refer to the order of the vertices array. Fewer than three vertices give no
        // triangles.
        int[] indics = tr.Triangulate();
        // One mesh is kept and refilled, so no mesh is left behind each frame.
        if (msh == null) msh = new Mesh();
        msh.Clear();
        msh.vertices = vertxs3;
        msh.triangles = indics;
        if (mRenderer == null)
            mRenderer = gameObject.GetOrAddComponent<MeshRenderer>();
        mRenderer.material = material;
        if (mFilter == null)
            mFilter = gameObject.GetOrAddComponent<MeshFilter>();
        mFilter.mesh = msh;
    }
}
