/*
 * Turns ISerialize objects into JSON with JsonUtility, storing fields marked SerializeOneField or
 * SerializeListField as separate SerializeFieldInfo entries (field name, type name, json) in the
 * object's serializeFieldInfo list, recursing into nested ISerialize values. Deserialization
 * reverses this: after JsonUtility fills the object, each entry's type is resolved by name and an
 * instance is created and filled from its json. That instance is restored recursively and then
 * either assigned to the field or added to its list. The Serialize and Deserialization hooks run
 * before each object's fields are handled.
 */
using Utility;
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;

public class JsonTool : Singleton<JsonTool>
{

    /// <summary>
    /// Holds the objects visited during the current SerializeToJson call. It is cleared at each
    /// call, so separate calls never see each other's objects.
    /// </summary>
    private List<System.Object> mSerializeObjectList = new List<System.Object>();
    public object currOperateObject;

    /// <summary>
    /// 把一个对象转化为json  obj  实现了ISerialize 
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public string SerializeToJson(SerializeTool.ISerialize serObject)
    {
        currOperateObject = serObject;
        mSerializeObjectList.Clear();
        return SerializeFields(serObject);
    }

    /// <summary>
    /// 把一个对象中的所有字段进行序列化
    /// </summary>
    /// <param name="t"></param>
    private string SerializeFields(SerializeTool.ISerialize serObject)
    {
        // Any object reached a second time, whether through a cycle or a shared reference, is
        // written with plain JsonUtility and its field entries are not rebuilt.
        if (mSerializeObjectList.Contains(serObject))
        {
            Debug.LogError("存在一个类的循环，请不要使用循环嵌套，json我法解析" + serObject.GetType());
            return JsonUtility.ToJson(serObject);
        }

        mSerializeObjectList.Add(serObject);
        if (serObject.serializeFieldInfo == null)
        {

            return JsonUtility.ToJson(serObject);
        }
        // The entry list is rebuilt from scratch, and the object's own Serialize hook runs before
        // the fields are read.
        serObject.serializeFieldInfo.Clear();
        serObject.Serialize();
        //1、把当前对象中的字段转化成json 并保存
        //2、取出serObject的字段
        FieldInfo[] fields = serObject.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            FieldInfo fd = fields[i];

            //取出一个字段
            //判断是否要序列化 不能序列化list
            object[] attributes = fd.GetCustomAttributes(typeof(SerializeTool.SerializeOneField), false);
            if (attributes != null && attributes.Length > 0)
            {
                //判断是否可以进行序列化
                //调用 ISerialize的序列化方法 serializeFieldInfo.json = json;
                object fieldObj = fields[i].GetValue(serObject);
                if (fieldObj != null)
                {
                    serObject.serializeFieldInfo.Add(GetSerializeFieldInfo(fieldObj, fd.Name));
                }
            }
            //判断是否可以序列化list的字段
            object[] attributesList = fd.GetCustomAttributes(typeof(SerializeTool.SerializeListField), false);
            // Each non-null list element becomes its own entry under the same field name.
            // Deserialization adds them back to the list in this order.
            if (attributesList != null && attributesList.Length > 0 && fd.GetValue(serObject) != null)
            {
                //取出字段list
                //得到字段的值(list)
                object fieldList = fd.GetValue(serObject);

                //判断这个对象是否有getnumerator方法
                MethodInfo info = fieldList.GetType().GetMethod("GetEnumerator");
                // Calling GetEnumerator through reflection lets any list type work without knowing
                // its element type.
                IEnumerator it = (IEnumerator)info.Invoke(fieldList, null);

                while (it.MoveNext())
                {

                    if (it.Current != null)
                    {
                        serObject.serializeFieldInfo.Add(GetSerializeFieldInfo(it.Current, fd.Name));
                    }
                }
            }
        }

        // ToJson runs last, so the rebuilt serializeFieldInfo is in place when the object is
        // written.
        return JsonUtility.ToJson(serObject);
    }

    private SerializeTool.SerializeFieldInfo GetSerializeFieldInfo(object fieldValue, string fieldName)
    {
        // ISerialize values recurse through SerializeFields and share the visited list. Other
        // values are written directly with JsonUtility.
        SerializeTool.ISerialize obj = fieldValue as SerializeTool.ISerialize;
        SerializeTool.SerializeFieldInfo fieldInfo = new SerializeTool.SerializeFieldInfo();
        if (obj != null)
        {
            string json = SerializeFields(obj);
            fieldInfo.fieldName = fieldName;
            fieldInfo.typeName = obj.GetType().ToString();
            fieldInfo.json = json;
            return fieldInfo;
        }
        fieldInfo.fieldName = fieldName;
        fieldInfo.typeName = fieldValue.GetType().ToString();
        fieldInfo.json = JsonUtility.ToJson(fieldValue);
        return fieldInfo;
    }
    /// <summary>
    /// 
    /// 把json字符转化为想要返回的类型
    /// </summary>
    /// <param name="json"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T DeserializeToObject<T>(string json)
    {
        // If T does not implement ISerialize, DeserializeFields returns at once and the plain
        // JsonUtility result comes back.
        T obj = JsonUtility.FromJson<T>(json);
        DeserializeFields(obj);
        return obj;
    }

    public void DeserializeToObject(SerializeTool.ISerialize serValueObj)
    {

        currOperateObject = serValueObj;
        DeserializeFields(serValueObj);
    }

    //进行反序列化
    private void DeserializeFields(object objectValue)
    {

        //1、对象转化为ISerialize
        SerializeTool.ISerialize serObj = objectValue as SerializeTool.ISerialize;
        if (serObj == null || serObj.serializeFieldInfo == null)
        {
            return;
        }
        // The object's Deserialization hook runs before any of its stored fields are restored.
        serObj.Deserialization();
        for (int i = 0; i < serObj.serializeFieldInfo.Count; i++)
        {
            SerializeTool.SerializeFieldInfo info = serObj.serializeFieldInfo[i];
            //取出带序列化的字段
            FieldInfo fi = objectValue.GetType().GetField(info.fieldName);
            //进行反序列化循环，继续反序列化
            System.Type type = System.Type.GetType(info.typeName);
            if (type == null)
            {
                continue;
            }
            object fieldObj = Activator.CreateInstance(type);

            // ScriptableObject entries are not restored.
            if (fieldObj is ScriptableObject)
            {
                continue;
            }
            JsonUtility.FromJsonOverwrite(info.json, fieldObj);
            //进行递归
            DeserializeFields(fieldObj);

            //判断是不是list对象
            object[] attributesList = fi.GetCustomAttributes(typeof(SerializeTool.SerializeListField), false);
            if (attributesList != null && attributesList.Length > 0)
            {
                // List entries are appended to whatever list the field holds after FromJson, so
                // that list must already exist.
                object fieldList = fi.GetValue(objectValue);
                //调用list的add方法
                MethodInfo methodInfo = fieldList.GetType().GetMethod("Add");
                methodInfo.Invoke(fieldList, new object[] { fieldObj });
            }
            else
            {
                //给保存的字段赋值
                fi.SetValue(objectValue, fieldObj);
            }
        }
    }
}
