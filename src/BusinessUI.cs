using UnityEngine;

/// <summary>
/// A business that pays its income once its timer, started by a click, has run for duration
/// seconds.
/// </summary>
public class BusinessUI : MonoBehaviour
{
    [SerializeField]
    private double income;
    [SerializeField]
    private float duration;
    [SerializeField]
    private ProgressBar progressBar;

    private float timer;
    private bool running;

    public void StartTimerClick()
    {
        // A click while the timer runs changes nothing.
        if (!running)
        {
            running = true;
            timer = 0;
        }
    }

    void Update()
    {
        if (running)
        {
            timer += Time.deltaTime;
            progressBar.Progress = timer / duration;
            if (timer >= duration)
            {
                running = false;
                progressBar.Progress = 0;
                GameHandler.instance.SetBalance(GameHandler.instance.CurrentBalance + income);
            }
        }
    }
}
