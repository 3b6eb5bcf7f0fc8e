/*
 * Keeps the sound-effects mixer parameter, a UI slider and the saved "Sfx" preference in step.
 * Start stores 1 as the default if no value is saved yet, then copies the saved value to both
 * slider and mixer. When no slider is assigned, FixedUpdate finds one and routes its changes to
 * sfxVolumeChange, which sets the mixer and saves the value.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SFXController : MonoBehaviour
{
    [SerializeField] private AudioMixer masterMixer;
    [SerializeField] private AudioClip[] sfxClips;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Slider sfxSlider;

    private string sfxVolumeParam = "SFXVolume";

    private void Awake()
    {
    }

    private void Start()
    {
        gameObject.tag = "sfx";
        if(!PlayerPrefs.HasKey("Sfx"))
        {
            PlayerPrefs.SetFloat("Sfx", 1f);
        }

        sfxSlider.value = PlayerPrefs.GetFloat("Sfx");
        masterMixer.SetFloat(sfxVolumeParam, PlayerPrefs.GetFloat("Sfx"));
    }

    private void FixedUpdate()
    {
        try
        {
            if(sfxSlider == null)
            {
                // A missing "sfx_sta" object throws here and the empty catch swallows it, so the
                // lookup is simply retried on the next physics step.
                sfxSlider = GameObject.FindGameObjectWithTag("sfx_sta").GetComponent<Slider>();
                sfxSlider.onValueChanged.AddListener(delegate { sfxVolumeChange(sfxSlider); });
            }    
        }
        catch { }
    }

    public void sfxVolumeChange(Slider volume)
    {
        masterMixer.SetFloat(sfxVolumeParam, volume.value);
        PlayerPrefs.SetFloat("Sfx", volume.value);
    }
}
