/*
 * Opens the task panel from its icon and closes it with the close button; both listeners are
 * registered once in Start and only toggle the panel's active state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class IconTask : MonoBehaviour
{
    public Button icon_task;
    public GameObject panel_task;
    public Button button_close;
    // Start is called before the first frame update
    void Start()
    {
        icon_task.onClick.AddListener(() =>
        {
            panel_task.SetActive(true);
        });

        button_close.onClick.AddListener(() =>
        {
            panel_task.SetActive(false);
        });
    }
}
