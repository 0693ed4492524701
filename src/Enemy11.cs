using UnityEngine;


/// <summary>
/// 汚れ9_2
/// </summary>
public class Enemy11 : Enemy3
{
}
