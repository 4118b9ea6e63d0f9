using UnityEngine;

public class GameplayScript : MonoBehaviour
{
    public GameObject gameCompletePanel;

    public void ShowGameComplete()
    {
        gameCompletePanel.SetActive(true);
        // Play pauses under the panel; GameCompleteScript sets the time scale back before it leaves.
        Time.timeScale = 0;
    }
}
