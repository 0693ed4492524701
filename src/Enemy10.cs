using UnityEngine;


/// <summary>
/// 汚れ9_1
/// </summary>
public class Enemy10 : Enemy2
{
}
