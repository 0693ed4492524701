using UnityEngine;


/// <summary>
/// 汚れ７
/// </summary>
public class Enemy7 : EnemyBase
{
}
