/*
 * Fills an existing object from a binary stream by reflection, reading its instance fields in
 * ascending FieldOrder with the encodings StreamWriter uses. ReadFromStream handles lists and
 * nested classes by recursion. GetValue reads one simple value, or returns null to mark a type it
 * does not read directly. String and list length prefixes are checked against the bytes left when
 * the stream can seek.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

public class StreamRead
{
    public StreamRead()
    {

    }

    /// <summary>
    /// 将流写入对象
    /// </summary>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    public static void ReadFromStream(BinaryReader reader, System.Type type, object obj)
    {
        // Reads into obj in place. Nested class fields and list fields must already hold
        // instances, since they are filled through fi.GetValue(obj) rather than replaced, and list
        // items are appended to whatever the list already holds.
        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        // Every field needs FieldOrderAttribute, or the [0] index throws.
        IEnumerable<FieldInfo> selectedfi = from FieldInfo fi in fields orderby ((FieldOrderAttribute)fi.GetCustomAttributes(typeof(FieldOrderAttribute), false)[0]).Order select fi;
        foreach (FieldInfo fi in selectedfi)
        {
            object value = GetValue(fi.FieldType, reader);
            if (value != null)
            {
                fi.SetValue(obj, value);
            }
            else if (fi.FieldType.IsClass )
            {
                if (fi.FieldType.IsGenericType && fi.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    uint count = reader.ReadUInt32();
                    // Rejects a count above the bytes left in a seekable stream. For example,
                    // count 5 with 3 bytes remaining throws before any item is read.
                    if (reader.BaseStream.CanSeek && count > reader.BaseStream.Length - reader.BaseStream.Position)
                    {
                        throw new InvalidDataException("invalid list count : " + count);
                    }
                    Type[] genericArgs = fi.FieldType.GetGenericArguments();  
                    if (genericArgs.Length > 0)
                    {
                        Type listType = genericArgs[0];
                        MethodInfo m = fi.FieldType.GetMethod("Add");
                        for (int i = 0; i < count; ++i)
                        {
                            // Simple items come from GetValue. For any other item type GetValue
                            // returns null, so a new instance is made with the parameterless
                            // constructor and filled recursively.
                            object temp = GetValue(listType, reader);
                            if (temp != null)
                            {
                                m.Invoke(fi.GetValue(obj), new object[] { temp });
                            }
                            else
                            {
                                object tempClass = Activator.CreateInstance(listType);
                                ReadFromStream(reader, listType, tempClass);
                                m.Invoke(fi.GetValue(obj), new object[] { tempClass });
                            }
                        }
                    }
                }
                else
                {
                    ReadFromStream(reader, fi.FieldType, fi.GetValue(obj));
                }                
            }            
            else
            {
                // Any other type, for example an enum, is logged and reads nothing, so the field
                // keeps its value.
                Logger.Instance.LogError("ReadFromStream get an unknown type.");
            }
        }
    }

    /// <summary>
    /// 获取简单类型的数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="reader"></param>
    /// <returns></returns>
    private static object GetValue(System.Type type, BinaryReader reader)
    {
        // Returns a boxed value for the simple types below and null for everything else, which
        // ReadFromStream then reads as a list or a nested class.
        if (type == typeof(ushort))
        {
            return reader.ReadUInt16();
        }
        else if (type == typeof(int))
        {
            return reader.ReadInt32();
        }
        else if (type == typeof(uint))
        {
            return reader.ReadUInt32();
        }
        else if (type == typeof(long))
        {
            return reader.ReadInt64();
        }
        else if (type == typeof(byte))
        {
            return reader.ReadByte();
        }
        else if (type == typeof(string))
        {
            int len = reader.ReadInt32();
            // A string is an int32 byte count followed by UTF-8 bytes, and a negative count or one
            // above the bytes left throws. For example, count 3 followed by three ASCII bytes
            // gives a three-character string.
            if (len < 0 || (reader.BaseStream.CanSeek && len > reader.BaseStream.Length - reader.BaseStream.Position))
            {
                throw new InvalidDataException("invalid string length : " + len);
            }
            return System.Text.Encoding.UTF8.GetString(reader.ReadBytes(len));
        }
        else if (type == typeof(bool))
        {
            return reader.ReadBoolean();
        }
        else if (type == typeof(float))
        {
            return reader.ReadSingle();
        }
        return null;
    }
}
