using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    private static UIController instance;
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }

            return instance;
        }
    }

    public Bar progressBar;
    public Image progressIcon;

    /// <summary>
    /// Fills the bar to progress / max of its total, rounded down: 0.55 of a total of 10 gives 5.
    /// </summary>
    public void ShowProgress(Sprite icon, float progress, float max)
    {
        progressIcon.sprite = icon;
        progressBar.Fill = (int)(progress / max * progressBar.total);
    }

    public void ResetProgressBar(Sprite icon, float progress)
    {
        ShowProgress(icon, progress, 1);
    }
}
