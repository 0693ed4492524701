using UnityEngine;

/// <summary>
/// 目標へ飛んで消えるパール
/// </summary>
public class ToTargetVectorAnimationVersionPearl : ToTargetVectorAnimation
{
}
