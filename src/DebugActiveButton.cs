/*
 * Shows or hides a set of debug objects on each click and keeps the choice in PlayerPrefs across
 * sessions. The button text names the next action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DebugActiveButton : MonoBehaviour, IPointerClickHandler
{
    private const string ActiveKey = "DebugActiveButton.active";

    [SerializeField]
    private Text text;

    [SerializeField]
    private GameObject[] target;

    private bool active;

    private void Start ()
    {
        // Reads the inverse of the stored state because ToggleActive flips it back. A stored 1,
        // which is also the default, gives false and then true.
        active = PlayerPrefs.GetInt(ActiveKey, 1) == 0;

        ToggleActive();
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        ToggleActive();
    }

    private void ToggleActive()
    {
        // With no targets, the state, text and preference are left unchanged.
        if (target == null || target.Length <= 0)
        {
            return;
        }

        active = !active;

        for (int i = 0, max = target.Length; i < max; i++)
        {
            if (target[i] == null)
            {
                continue;
            }

            target[i].SetActive(active);
        }

        text.text = active ? "非表示" : "表示";
        PlayerPrefs.SetInt(ActiveKey, active ? 1 : 0);
        PlayerPrefs.Save();
    }
}
