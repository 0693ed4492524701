using UnityEngine;

/// <summary>
/// 小判鮫敵2
/// </summary>
public class Enemy16 : Enemy8
{
}
