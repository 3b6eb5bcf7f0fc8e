/*
 * Supports tutorial steps by forwarding button actions to the main and menu controllers. At start
 * the object destroys itself if the saved "Tut" value is 100, which DisableThisGM writes when the
 * tutorial is finished. StartAnalitics opens the analytics panel and, one second later, picks up
 * the BusinessUI on the object named "BusinessPrefab_0" for UseFirstButton.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutController : MonoBehaviour
{
    [SerializeField] private MainController mainController;
    [SerializeField] private MenuControllSystem menuControllSystem;
    [SerializeField] private RectTransform analiticsRectTransform;
    [SerializeField] private Text analiticsText;

    [SerializeField] private BusinessUI businessUI;

    private void Start()
    {
        if(PlayerPrefs.GetInt("Tut") == 100)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator SetBusinessPrefab()
    {
        yield return new WaitForSeconds(1f);
        businessUI = GameObject.Find("BusinessPrefab_0").GetComponent<BusinessUI>();
    }

    public void StartAnalitics()
    {
        mainController.OpenPanel(analiticsRectTransform);
        menuControllSystem.SetColor(analiticsText);
        StartCoroutine(SetBusinessPrefab());
    }

    public void UseFirstButton()
    {
        // This uses whatever businessUI holds at the time: the inspector value, or the one found
        // after StartAnalitics' one-second wait.
        businessUI.StartTimerClick();
    }

    public void GetFirstPost()
    {
        mainController.GetNewPost();
    }

    public void DisableThisGM()
    {
        PlayerPrefs.SetInt("Tut", 100);
        gameObject.SetActive(false);
    }
}
