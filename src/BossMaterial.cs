/*
 * Holds the inspector references a boss prefab exposes to BossBase: animator, eye sprite, bite and
 * delete markers, and Kobanzame spawn points.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossMaterial : MonoBehaviour
{
    [SerializeField]
    protected Animator animator;
    public  Animator Animator { get { return animator; } }

    [SerializeField]
    protected SpriteRenderer eye;
    public  SpriteRenderer Eye { get { return eye; } }

    [SerializeField]
    protected GameObject bitePoint;
    public  GameObject BitePoint { get { return bitePoint; } }

    [SerializeField]
    protected GameObject deletePoint;
    public  GameObject DeletePoint { get { return deletePoint; } }

    [SerializeField]
    protected List<GameObject> kobanzamePoint;
    /// <summary>
    /// Returns the serialized list itself, so AddKobanzame removing entries uses up this prefab's
    /// points.
    /// </summary>
    public  List<GameObject> KobanzamePoint { get { return kobanzamePoint; } }
}
