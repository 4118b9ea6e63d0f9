/*
 * Plays a shared checkpoint sound when a collider tagged "Vehicle" enters, then deactivates this
 * checkpoint so it fires only once.
 */
using UnityEngine;

public class CheckPointScript : MonoBehaviour {

    private AudioSource checkpointAudio;
    // Use this for initialization
    void Start () {
        checkpointAudio = GameObject.Find("checkPointSound").GetComponent<AudioSource>();
    }

	
    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.CompareTag("Vehicle"))
        {
            checkpointAudio.Play();
            this.gameObject.SetActive(false);
        }
    }
}
