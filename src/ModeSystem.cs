using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds dark and light colors and materials for the scene; the color methods currently do nothing.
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

    }

    public void SetStartColor()
    {
    }
    public void SetNewColor()
    {
    }

    public void SetSiteColor(string mode)
    {
    }

}
