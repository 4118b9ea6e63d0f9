/*
 * Handles the completion screen buttons. Both reset time scale before loading a scene; Next also
 * advances the stored level number.
 */
using UnityEngine;
using DG.Tweening;

public class GameCompleteScript : MonoBehaviour
{
    public void NextButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Time.timeScale = 1;

        //select next level
        int currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        currentlevel += 1;
        PlayerPrefs.SetInt("CurrentLevel", currentlevel);
        // The same Level1 scene is loaded for each level up to 10. For example, CurrentLevel 10
        // becomes 11, which goes back to MainMenu.
        if (currentlevel <= 10)
        {
            Application.LoadLevel("Level1");
        }
        else
        {
            Application.LoadLevel("MainMenu");
        }
        
    }

    public void HomeButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
}
