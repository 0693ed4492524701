/*
 * Destroys the parent object, and with it this effect object.
 */
using UnityEngine;
using Cross;

public class Effect1 : MonoBehaviour
{
    public void Destroy()
    {
        transform.parent.gameObject.Destroy();
    }
}
