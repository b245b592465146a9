/*
 * Serializable records for an editor node graph. Each EditorChunkInfo holds a node's id, name,
 * canvas position, texture name, payload and parent ids, and lists its children as
 * ChunkConnectDotGroup entries, each pairing a group id with child node ids.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EditorChunkInfo
{

    public string editorName;          //当前节点名称
    [HideInInspector]
    public int editorId;              //当前节点Id
    [HideInInspector]
    public object targetObject;        //当前节点保存的预设数据
    [HideInInspector]
    public string drawTextrueName;
    [HideInInspector]
    public Vector2 editorPos;

    [HideInInspector]
    public int fatherEditorId;

    [HideInInspector]
    public int fatherGroupId;


    [HideInInspector]
    public List<ChunkConnectDotGroup> childNode = new List<ChunkConnectDotGroup>();

    [HideInInspector]
    public List<int> effectFatherEditorId = new List<int>();

    [HideInInspector]
    public List<int> effectFatherGroupId = new List<int>();

}

[System.Serializable]
public class ChunkConnectDotGroup
{
    public int groupId;
    public List<int> childNode = new List<int>();
}
