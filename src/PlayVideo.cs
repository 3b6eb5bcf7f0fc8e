/*
 * Drives one feed post's media. It pages through a sprite gallery with wraparound and toggles
 * inline video playback. It also copies the current image or clip into MainController's shared
 * full-screen preview. The controller is found by the object name "MainController".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PlayVideo : MonoBehaviour
{
    // Start is called before the first frame update

    [SerializeField]
    private Image previewImage;

    [SerializeField]
    private VideoPlayer videoPlayer;

    [SerializeField]
    private RawImage rawImage;
    
    [SerializeField]
    private GameObject[] ImageListButton;

    [SerializeField]
    private GameObject VideoPanel;

    public VideoPlayer _videoPlayer;
    public AudioSource _audioSource;
    public GameObject playButton;
    public MainController mainController;
    [SerializeField]
    private Sprite[] allImages;
    /// <summary>
    /// Starts false, so the first PlayOrStop call starts playback.
    /// </summary>
    private bool play;
    int imageNum;



    void Start()
    {
        mainController = GameObject.Find("MainController").GetComponent<MainController>();
        // A post whose video panel starts active hides its gallery buttons.
        if (VideoPanel.activeSelf)
        {
            foreach(var item in ImageListButton)
            {
                item.SetActive(false);
            }
        }
    }

    public void NextImage()
    {
        // Wraps from the last sprite to the first; with three sprites, index 2 becomes 0.
        if(imageNum<allImages.Length-1)
        {
            imageNum++;
            previewImage.sprite = allImages[imageNum];
        }
        else
        {
            imageNum = 0;
            previewImage.sprite = allImages[imageNum];
        }
    }    
    public void BackImage()
    {
        
        // Wraps from the first sprite to the last; with three sprites, index 0 becomes 2.
        if(imageNum > 0)
        {
            imageNum--;
            previewImage.sprite = allImages[imageNum];
        }
        else
        {
            imageNum = allImages.Length-1;
            previewImage.sprite = allImages[imageNum];
        }
    }

    public void FullScreenImage()
    {
        // Opens the preview in view mode, with the post button hidden and the close button shown.
        mainController.canvasPreview.SetActive(true);
        mainController.postBtn.SetActive(false);
        mainController.closeBtn.SetActive(true);

        
            mainController.imagePreviewPanel.SetActive(true);
            mainController.videoPreviewPanel.SetActive(false);

        mainController.previewImage.sprite = previewImage.sprite;
    }
    public void FullScreenVideo()
    {
        //Stop playing
        play = false;
        _videoPlayer.enabled = false;
        _videoPlayer.Stop();
        _audioSource.Stop();
        // Clearing play and showing this button make the next PlayOrStop start the inline video
        // again.
        playButton.SetActive(true);

        mainController.canvasPreview.SetActive(true);
        mainController.postBtn.SetActive(false);
        mainController.closeBtn.SetActive(true);

        mainController.imagePreviewPanel.SetActive (false);
        mainController.videoPreviewPanel.SetActive(true);

        // The main player takes its clip from videoPlayer and its sound from _audioSource; its
        // object must also carry an AudioSource.
        mainController.videoPlayer.clip = videoPlayer.clip;
        mainController.videoPlayer.Play();
        mainController.videoPlayer.GetComponent<AudioSource>().clip = _audioSource.clip;
        mainController.videoPlayer.GetComponent<AudioSource>().Play();

        

    }
    public void PlayOrStop()
    {
        play = !play;
        if (!play)
        {
            // Pausing disables the VideoPlayer component, while the audio source pauses and keeps
            // its position.
            _videoPlayer.enabled = false;
            _audioSource.Pause();
            playButton.SetActive(true);

        }
        else
        {
            _videoPlayer.enabled = true;
            _audioSource.Play();
            playButton.SetActive(false);

        }
    }
}
