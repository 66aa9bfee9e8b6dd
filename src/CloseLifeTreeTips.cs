/*
 * Hides thePanel when close_btn is clicked; the listener is added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseLifeTreeTips : MonoBehaviour
{
    public Button close_btn;
    public GameObject thePanel;
    void Start()
    {
        close_btn.onClick.AddListener(delegate ()
        {
            thePanel.SetActive(false);
        });

    }
}
