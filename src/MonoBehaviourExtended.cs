using UnityEngine;

/// <summary>
/// Extended <see cref="UnityEngine.MonoBehaviour"/> with new fields like cached transform and properties for easier access to
/// position and rotation
/// </summary>
public class MonoBehaviourExtended : MonoBehaviour
{
    #region Public Members
    /// <summary>
    /// Cache for Transform for faster access
    /// </summary>
    public Transform Transform { get { return transformCached; } }

    /// <summary>
    /// World position of the object. Sets <see cref="Transform.position"/>
    /// </summary>
    public Vector3 WorldPosition { get { return transformCached.position; } set { transformCached.position = value; } }

    /// <summary>
    /// World rotation of the object. Sets <see cref="Transform.rotation"/>
    /// </summary>
    public Quaternion WorldRotation { get { return transformCached.rotation; } set { transformCached.rotation = value; } }

    /// <summary>
    /// Used to access local position of an object
    /// </summary>
    public Vector3 LocalPosition { get { return transformCached.localPosition; } set { transformCached.localPosition = value; } }

    /// <summary>
    /// Used to access local rotation of an object
    /// </summary>
    public Quaternion LocalRotation { get { return transformCached.localRotation; } set { transformCached.localRotation = value; } }

    /// <summary>
    /// Cache for Rifidbody for faster access
    /// </summary>
    public Rigidbody Rigidbody { get { return rigidbodyCached; } }
    #endregion

    #region Protected Members
    /// <summary>
    /// Caching rigidbody and transform in this function
    /// </summary>
    protected virtual void Awake()
    {
        rigidbodyCached = rigidbody;
        transformCached = transform;
    }
    #endregion


    #region Private Members
    Rigidbody rigidbodyCached;
    Transform transformCached;
    #endregion
}
