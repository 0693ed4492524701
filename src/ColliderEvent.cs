/*
 * Forwards 2D trigger enter and stay events to registered handlers, passing this object's collider
 * together with the other collider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColliderEvent : MonoBehaviour
{
    [SerializeField]
    private Collider2D collider2D;

    /// <summary>
    /// Starting from an empty lambda keeps the delegate non-null, so the trigger callbacks can
    /// invoke it even when nothing is registered.
    /// </summary>
    private System.Action<Collider2D, Collider2D> onTriggerEnter2D = (origin, other) =>
    {
    };

    private System.Action<Collider2D, Collider2D> onTriggerStay2D = (origin, other) =>
    {
    };


    /// <summary>
    /// Falls back to a Collider2D on the same object when none was assigned; with ExecuteInEditMode
    /// this also runs in the editor.
    /// </summary>
    private void OnEnable()
    {
        if (collider2D == null)
        {
            collider2D = GetComponent<Collider2D>();
        }
    }


    public void RegisterOnTriggerEnter2D(System.Action<Collider2D, Collider2D> action)
    {
        onTriggerEnter2D += action;
    }


    public void UnregisterOnTriggerEnter2D(System.Action<Collider2D, Collider2D> action)
    {
        onTriggerEnter2D -= action;
    }


    public void RegisterOnTriggerStay2D(System.Action<Collider2D, Collider2D> action)
    {
        onTriggerStay2D += action;
    }


    public void UnregisterOnTriggerStay2D(System.Action<Collider2D, Collider2D> action)
    {
        onTriggerStay2D -= action;
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        onTriggerEnter2D(this.collider2D, other);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        onTriggerStay2D(this.collider2D, other);
    }
}
