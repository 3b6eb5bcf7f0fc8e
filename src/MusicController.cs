/*
 * Plays random clips back to back and ties a volume slider to an exposed AudioMixer parameter,
 * saving the level under "Music" with a default of 1.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    [SerializeField]
    private AudioMixer masterMixer;

    [SerializeField]
    private AudioClip[] musicClips;
    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private Slider musicSlider;
    string musicVolumeParam = "MusicVolume";
    private void Awake()
    {

    }

    private void Start()
    {
        gameObject.tag = "Music";

        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetFloat("Music", 1);
        }

        musicSource.clip = musicClips[Random.Range(0, musicClips.Length)];
        musicSource.Play();
        musicSlider.value = PlayerPrefs.GetFloat("Music");
        // The saved slider value goes to the mixer parameter as is, with no conversion.
        masterMixer.SetFloat(musicVolumeParam, PlayerPrefs.GetFloat("Music"));
    }

    void FixedUpdate()
    {
        try
        {
            // With no slider assigned, it looks each physics step for one tagged "Music_sta" and
            // hooks its changes. If that object is missing, the exception is swallowed and the
            // search repeats on the next step.
            if(musicSlider==null)
            {
                musicSlider = GameObject.FindGameObjectWithTag("Music_sta").GetComponent<Slider>();

                musicSlider.onValueChanged.AddListener(delegate { musicVolumeChange(musicSlider); });


            }
            
        }
        catch
        {
           
        }

            // Half a second before a clip ends, a new random clip starts, which may be the same
            // one again.
            if (musicSource.time >= musicSource.clip.length - 0.5f)
            {
                musicSource.Stop();
                musicSource.clip = musicClips[Random.Range(0, musicClips.Length)];
                musicSource.Play();
            }
        
    }


    public void musicVolumeChange(Slider volume)
    {
        masterMixer.SetFloat(musicVolumeParam, volume.value);
        PlayerPrefs.SetFloat("Music", volume.value);
    }

}
