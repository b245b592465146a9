using System;
using System.Collections.Generic;

namespace SerializeTool
{
    /// <summary>
    /// An object that JsonTool saves with its nested fields: serializeFieldInfo carries the JSON of each
    /// field marked SerializeOneField and of each item of a field marked SerializeListField.
    /// </summary>
    public interface ISerialize
    {
        List<SerializeFieldInfo> serializeFieldInfo { get; }

        /// <summary>
        /// Runs before the fields are read for a save.
        /// </summary>
        void Serialize();

        /// <summary>
        /// Runs after a load, before the nested fields are restored.
        /// </summary>
        void Deserialization();
    }

    [Serializable]
    public class SerializeFieldInfo
    {
        public string fieldName;
        public string typeName;
        public string json;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeOneField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeListField : Attribute
    {
    }
}
