/*
 * Notice record with an id and text; RootData keeps only the text, in file order.
 */
using UnityEngine;


public class Notifiction
{


    [FieldOrder(1)]
    private uint id;

    [FieldOrder(2)]
    private string content;

    public uint ID
    {
        get { return id; }
        set { id = value; }
    }

    public string Content
    {
        get { return content; }
        set { content = value; }
    }

    
}
