/*
 * Holds the collected-star count and writes it to a UI Text whenever it is set.
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public class MyPlayerStar : MonoBehaviour
{
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Text text;

    private int count;

    public int Count
    {
        get { return count; }
        set
        {
            count = value;
            text.text = count.ToString();
        }
    }
}
