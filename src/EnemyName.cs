/// <summary>
/// 敵の種類（マスターの Int04、プレハブ "Prefabs/Enemy/e_" + 値）
/// </summary>
public enum EnemyName
{
    Enemy1 = 1,
    Enemy2 = 2,
    Enemy3 = 3,
    Enemy4 = 4,
    Enemy5 = 5,
    Enemy6 = 6,
    Enemy7 = 7,
    /// <summary>
    /// Kobanzame1 shares 8 and Kobanzame2 shares 16, so each pair loads the same prefab, and
    /// ToString may return either name.
    /// </summary>
    Enemy8 = 8,
    Enemy9 = 9,
    Enemy10 = 10,
    Enemy11 = 11,
    Enemy12 = 12,
    Enemy13 = 13,
    Enemy14 = 14,
    Enemy15 = 15,
    Enemy16 = 16,

    /// <summary>小判鮫敵1（Enemy8）</summary>
    Kobanzame1 = 8,

    /// <summary>小判鮫敵2（Enemy16）</summary>
    Kobanzame2 = 16,
}
