/*
 * Wraps a serialized array so that bad indices are logged instead of thrown: out-of-range writes
 * are dropped and reads return default(T). The non-generic GameObject subclass can be declared
 * directly as a serialized field.
 */
using System;
using UnityEngine;

[Serializable]
public class Arrangement<T>
{
    [SerializeField]
    private T[] elements;

	public Arrangement()
	{
	}

    public T this[int i]
    {
        set
        {
            // A null array also counts as out of range, so an unassigned arrangement logs an error
            // rather than throwing here.
            if (Util.OutOfRange(i, elements))
            {
                Debug.LogError("elements is OutOfRange // Index : " + i);
                return;
            }
            this.elements[i] = value;
        }
        get
        {
            if (Util.OutOfRange(i, elements))
            {
                Debug.LogError("elements is OutOfRange // Index : " + i);
                return default(T);
            }
            return this.elements[i];
        }
    }

    public int Length
    {
        get
        {
            return this.elements.Length;
        }
    }
}

[Serializable]
public class GameObjectArrangement : Arrangement<GameObject>
{
    public GameObjectArrangement()
    {
    }
}
