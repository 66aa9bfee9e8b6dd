/*
 * Shows a button while a Player-tagged collider is inside this trigger. Pressing the button opens
 * a panel and moves the spirit's task key from 0 to 1, and a close button hides the panel. The
 * task key is chosen once in Start from CurrentSpiritIndex, using the same key names as
 * CactusCollDesert.
 */
using UnityEngine;
using UnityEngine.UI;

public class CactusCollIsland : MonoBehaviour
{
    public Button Btn_XiaoHai;
    public GameObject The_panel;
    public Button The_panel_Close;
    string Task01String;
    void Start()
    {
        int Index = PlayerPrefs.GetInt("CurrentSpiritIndex");
        if (Index == 0)
            Task01String = "Task_Feather_I01_X";
        else if (Index == 1)
            Task01String = "Task_Snow_I01_X";
        else if (Index == 2)
            Task01String = "Task_Clover_I01_X";

        if (!PlayerPrefs.HasKey(Task01String))
            PlayerPrefs.SetInt(Task01String, 0);


        Btn_XiaoHai.onClick.AddListener(delegate ()
        {
            The_panel.SetActive(true);
            // Only a 0 is raised to 1. A key already at 1 or 2 stays as it is, so pressing here
            // after the desert cactus has written 2 does not lower it.
            if (PlayerPrefs.GetInt(Task01String) == 0)
                PlayerPrefs.SetInt(Task01String, 1);
        });

        The_panel_Close.onClick.AddListener(delegate ()
        {
            The_panel.SetActive(false);

        });
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_XiaoHai.gameObject.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Btn_XiaoHai.gameObject.SetActive(false);

        }
    }
}
