/*
 * Shows a button that toggles grass between the preferred quality and Low, and hides the button
 * when the preferred quality is None.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GrassKostyl
{
    public class GrassSettingsKostyl : MonoBehaviour
    {
        public GameObject button;
        public Text text;
        public GrassPresetController presetController;
        private GrassPresetController.Quality preferedQuality;

        public string enableText = "Enable grass";
        public string disableText = "Disable grass";

        private void Start()
        {
            preferedQuality = presetController.GetPreferedQuality();
            print("Prefered " + preferedQuality.ToString());

            if (preferedQuality == GrassPresetController.Quality.None)
            {
                button.SetActive(false);
            }
            else
            {
                button.SetActive(true);
                // When the current quality already equals the preferred one, the label offers to
                // disable grass.
                text.text = preferedQuality != presetController.Quality_ ? enableText : disableText;
            }
        }

        public void OnButton()
        {
            // Each press flips between Low and the preferred quality and updates the label to
            // offer the opposite action.
            if (preferedQuality == presetController.Quality_)
            {
                presetController.SetQuality(GrassPresetController.Quality.Low);
                text.text = enableText;
            }
            else
            {
                presetController.SetQuality(preferedQuality);
                text.text = disableText;
            }
        }
    }
}
