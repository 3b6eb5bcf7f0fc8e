/*
 * Exposes Play so a UI event can start the assigned AudioSource.
 */
using UnityEngine;


public class PlayAudio : MonoBehaviour
{
    public AudioSource ass;
    void Start()
    {
   
    }

    public void Play()
    {
        ass.Play();
    }
}
