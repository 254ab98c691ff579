/*
 * Gives subclasses short properties for a component's GameObject and Transform: position,
 * rotation, forward, local values, scale, parent and layer. The GameObject and Transform are
 * looked up on first use and kept in private fields. Every transform property reads and writes
 * through that cached Transform, while layer goes straight to gameObject.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
    private GameObject _cachedgameObject;
    /// <summary>
    /// The lookup runs only while the field is null, so later reads reuse the stored reference.
    /// </summary>
    public GameObject cachedGameObject { get {
            if(_cachedgameObject == null) { _cachedgameObject = gameObject; }
            return _cachedgameObject; } }

    private Transform _cachedTransform;
    public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; }
            return _cachedTransform; } }

    /// <summary>
    /// Topmost transform of the hierarchy; an object with no parent returns its own transform.
    /// </summary>
    public Transform root {get{return cachedTransform.root;}}
    
    public Transform parent
    {
        get{return cachedTransform.parent;}
        set{cachedTransform.parent = value;}
    }

    public string parentName{get{return parent == null ? string.Empty : parent.name;}}
    
    public Vector3 position
    {
        get{return cachedTransform.position;}
        set{cachedTransform.position = value;}
    }

    public Quaternion rotation
    {
        get{return cachedTransform.rotation;}
        set{cachedTransform.rotation = value;}
    }

    public Vector3 forward
    {
        get{return cachedTransform.forward;}
        set{cachedTransform.forward = value;}
    }

    public Vector3 localPosition
    {
        get{return cachedTransform.localPosition;}
        set{cachedTransform.localPosition = value;}
    }

    public Quaternion localRotation
    {
        get{return cachedTransform.localRotation;}
        set{cachedTransform.localRotation = value;}
    }
	
    public Vector3 localScale
    {
        get{return cachedTransform.localScale;}
        set{cachedTransform.localScale = value;}
    }

    public int layer
    {
        get{return gameObject.layer;}
        set{gameObject.layer = value;}
    }
}
