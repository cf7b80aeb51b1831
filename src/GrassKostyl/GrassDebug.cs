/*
 * Debug UI that binds three scrollbars to grass fade distances and one to the camera far clip
 * plane, writes current values to a text field, and averages the time between grass-processed
 * events. Start picks a GrassController when one is assigned, otherwise GrassPools, to find the
 * camera and subscribe to processing events. Distance scrollbar positions are fractions of the
 * camera's current far plane. The public methods forward initialization, first-pool size and
 * quality to GrassPools, with InitPools falling back to GrassController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GrassKostyl
{
    public class GrassDebug : MonoBehaviour
    {
        [SerializeField] GrassController grassController;
        [SerializeField] GrassPools grassPools;

        [SerializeField] bool initOnStart;

        [SerializeField] Scrollbar scrollbar1Grass;
        [SerializeField] Scrollbar scrollbar2Grass;
        [SerializeField] Scrollbar scrollbar3Grass;

        /// <summary>
        /// Assigned in Start from whichever grass component is used; the distance scrollbars read
        /// its farClipPlane in both directions.
        /// </summary>
        Camera camera;

        [SerializeField] Scrollbar scrollBarFarPlane;
        [SerializeField] float maxFarClipPlane = 150;
        [SerializeField] Text logText;



        /// <summary>
        /// A processingStartTime of -1 means no event has arrived yet; processingTimeAvr stays -1,
        /// and is displayed as -1, until the second event.
        /// </summary>
        float processingStartTime = -1;
        float processingEndTime = -1;
        float summedTime;
        float processingTimeAvr = -1;
        int probesCount;

        /// <summary>
        /// The first call only marks a start time and is not counted, so the average divides n
        /// intervals by n probes: two intervals of 0.1 s give 0.1 s.
        /// </summary>
        void OnGrassProcessed() {
            if (processingStartTime == -1) {
                processingStartTime = Time.unscaledTime;
                return;
            }
            probesCount++;

            processingEndTime = Time.unscaledTime;
            summedTime += processingEndTime - processingStartTime;
            processingTimeAvr = summedTime / probesCount;
            processingStartTime = processingEndTime;
        }

        void Start()
        {
            // Runs before the event subscription below, so any events raised during initialization
            // are not timed.
            if (initOnStart) {
                InitPools();
            }

            // A controller takes precedence: if both are set, only its event is subscribed and its
            // camera used, while the scrollbar listeners below still update both components.
            if (grassController != null){
                camera = grassController.camera;
                grassController.onGrassProcessed += OnGrassProcessed;
            }
            else if (grassPools != null) {
                camera = grassPools.cameraTransform.GetComponent<Camera>();
                grassPools.onGrassProcessed += OnGrassProcessed;
            }


            if (scrollbar1Grass != null){
                // Converts the distance to a fraction of the far plane, e.g. a distance of 30 with
                // a far plane of 150 gives 0.2. Any exception here, such as a null camera or
                // component, hides the scrollbar, but its listener is still attached below.
                try{
                    scrollbar1Grass.value = ((grassController != null)
                                            ? grassController.Grass1Distance
                                            : grassPools.GetFadeDistance(0)) / camera.farClipPlane;
                }
                catch{
                    scrollbar1Grass.gameObject.SetActive(false);
                }

                // Converts back using the far plane at drag time, so after the far plane changes
                // the same scrollbar position maps to a different distance.
                scrollbar1Grass.onValueChanged.AddListener((value) => 
                {
                    if (grassController != null) {
                        grassController.Grass1Distance = value * camera.farClipPlane;
                    }
                    if (grassPools != null) {
                        grassPools.SetFadeDistance(0, value * camera.farClipPlane);
                    }
                });
            }

            if (scrollbar2Grass != null) {
                // Same conversion as the first scrollbar, using fade distance index 1.
                try {
                    scrollbar2Grass.value = ((grassController != null) 
                                            ? grassController.Grass2Distance 
                                            : grassPools.GetFadeDistance(1)) / camera.farClipPlane;
                }
                catch{
                    scrollbar2Grass.gameObject.SetActive(false);
                }

                scrollbar2Grass.onValueChanged.AddListener((value) => {
                    if (grassController != null) {
                        grassController.Grass2Distance = value * camera.farClipPlane;
                    }
                    if (grassPools != null) {
                        grassPools.SetFadeDistance(1, value * camera.farClipPlane);
                    }
                });
            }

            if (scrollbar3Grass != null) {
                // Same conversion as the first scrollbar, using fade distance index 2.
                try{
                    scrollbar3Grass.value = ((grassController != null) 
                                            ? grassController.Grass3Distance
                                            : grassPools.GetFadeDistance(2)) / camera.farClipPlane;
                }
                catch{
                    scrollbar3Grass.gameObject.SetActive(false);
                }

                scrollbar3Grass.onValueChanged.AddListener((value) => {
                    if (grassController != null) {
                        grassController.Grass3Distance = value * camera.farClipPlane;
                    }
                    if (grassPools != null) {
                        grassPools.SetFadeDistance(2, value * camera.farClipPlane);
                    }
                });
            }

            if (scrollBarFarPlane != null) {
                // Maps 0..1 to 0.01..maxFarClipPlane + 0.01 (150.01 with the default), so the far
                // plane never reaches zero.
                scrollBarFarPlane.onValueChanged.AddListener((value) => {
                    if (grassController != null) {
                        grassController.camera.farClipPlane = value * maxFarClipPlane + 0.01f;
                    }
                    if (grassPools != null) {
                        grassPools.cameraTransform.GetComponent<Camera>().farClipPlane = value * maxFarClipPlane + 0.01f;
                    }
                });
            }
        }

        private void Update() {
            if (logText != null) {
                if (grassController) {
                    // The ".00" format gives two decimals without a forced leading zero, e.g. 12.5
                    // becomes "12.50" and 0.5 becomes ".50".
                    logText.text = "Far plane: " + camera.farClipPlane.ToString(".00")
                                     + ", grass 1: " + grassController.Grass1Distance.ToString(".00")
                                     + ", grass 2: " + grassController.Grass2Distance.ToString(".00")
                                     + ", grass 3: " + grassController.Grass3Distance.ToString(".00")
                                     + "Grass processing time: " + processingTimeAvr;
                }
                else if (grassPools) {
                    // With only GrassPools assigned, just the average processing time is shown.
                    logText.text = "Grass processing time: " + processingTimeAvr;
                }
            }
        }

        public void InitPools() {
            // GrassPools wins when both are set; the early return keeps the controller from also
            // being initialized.
            if (grassPools != null) {
                grassPools.Init(null);
                return;
            }
            if (grassController != null) {
                grassController.Init();
            }
        }

        public void SetFirstPoolSize(int size) {
            // Always targets pool index 0 and does nothing without GrassPools.
            if (grassPools != null) {
                grassPools.SetPoolSize(0, size);
            }
        }

        public void SetQuality(int q) {
            if (grassPools != null) {
                // Looks for GrassPresetController on the GrassPools object; q is cast directly, so
                // it must be one of the underlying values of Quality.
                GrassPresetController presetController = grassPools.GetComponent<GrassPresetController>();
                if (presetController != null) {
                    presetController.SetQuality((GrassPresetController.Quality)q);
                }
            }
        }
    }
}
