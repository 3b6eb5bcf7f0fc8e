using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds dark and light colors and materials for the scene; the chosen mode, saved as "Mode",
/// colours the camera and main panels, and SetUpMaterial swaps the materials to match.
/// </summary>
public class ModeSystem : MonoBehaviour
{
    [SerializeField]
    private Color DarkCameraColor;
    [SerializeField]
    private Color LightCameraColor;
    [SerializeField]
    private Color DarkMainColor;
    [SerializeField]
    private Color LightMainColor;
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private Image[] MainPanels;
    [SerializeField]
    private Material textMat;
    [SerializeField]
    private Material imageMat;
    
    void Start()
    {
        SetStartColor();
    }

    public void SetStartColor()
    {
        SetSiteColor(PlayerPrefs.GetString("Mode", "Light"));
    }
    public void SetNewColor()
    {
        SetSiteColor(PlayerPrefs.GetString("Mode") == "Dark" ? "Light" : "Dark");
    }

    //Changing mode by string - equals to button text
    public void SetSiteColor(string mode)
    {
        switch (mode)
        {
            case "Dark":
                SetColor(mode, DarkCameraColor, DarkMainColor);
                break;
            case "Light":
                SetColor(mode, LightCameraColor, LightMainColor);
                break;
        }
    }

    private void SetColor(string mode, Color cameraColor, Color mainColor)
    {
        PlayerPrefs.SetString("Mode", mode);
        mainCamera.backgroundColor = cameraColor;
        foreach (var item in MainPanels)
        {
            item.color = mainColor;
        }
    }

}
