/*
 * Plays the assigned AudioSource on start and on every later enable.
 */
using UnityEngine;

public class PlayOnEable : MonoBehaviour
{
    [SerializeField]
    private AudioSource audio;
    void Start()
    {
        audio.Play();
    }

    private void OnEnable()
    {
        audio.Play();
    }
}
