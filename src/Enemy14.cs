using UnityEngine;


/// <summary>
/// 汚れ13_1
/// </summary>
public class Enemy14 : Enemy6
{
}
