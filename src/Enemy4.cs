using UnityEngine;


/// <summary>
/// 汚れ４
/// </summary>
public class Enemy4 : EnemyBase
{
}
