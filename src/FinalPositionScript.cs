/*
 * When a "Player"-tagged collider reaches the finish, stops the vehicle camera, shows particles,
 * and after two seconds asks GameplayScript to show the completion screen.
 */
using UnityEngine;

public class FinalPositionScript : MonoBehaviour {
    public GameObject finishParticles;


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            FindObjectOfType<EVP.VehicleCameraController>().enabled = false;
            finishParticles.SetActive(true);
            // The two-second delay lets the finish particles play before the completion screen
            // appears.
            Invoke("CompCall", 2);
        } 
    }

    void CompCall()
    {
        FindObjectOfType<GameplayScript>().ShowGameComplete();
    }
}
