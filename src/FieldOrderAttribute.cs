/*
 * Marks a field with an integer order; each field can have at most one such mark, and subclasses
 * inherit it.
 */
using System;


[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
internal class FieldOrderAttribute : Attribute
{
    /// <summary>
    /// 字段顺序
    /// </summary>
    public FieldOrderAttribute(int order)
    {
        Order = order;
    }

    public int Order { get; private set; }
}
