/*
 * Field-only, non-inherited attribute that carries a Type and a field name for code that inspects
 * marked fields.
 */
using System;

[AttributeUsage(AttributeTargets.Field, Inherited = false)]
public class SerializedPropertyAtt : Attribute
{
    public System.Type type;
    public string fieldName;


    public SerializedPropertyAtt(System.Type type, string fieldName)
    {
        this.type = type;
        this.fieldName = fieldName;
    }
}
