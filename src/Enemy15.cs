using UnityEngine;


/// <summary>
/// 汚れ13_2
/// </summary>
public class Enemy15 : Enemy7
{
}
