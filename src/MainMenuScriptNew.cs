using UnityEngine;

public class MainMenuScriptNew : MonoBehaviour
{
    // The menu's panels: [0] home, [1] bus selection, [2] the panel shown once a bus is chosen.
    public GameObject[] controls;
}
