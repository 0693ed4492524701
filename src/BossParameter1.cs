/*
 * BossParameter subclass that adds no members.
 */
using UnityEngine;

public class BossParameter1 : BossParameter
{
}
