/*
 * Chooses a grass quality level and pushes its per-pool settings into the GrassPools component on
 * the same object. On Awake, the level comes from the value saved in PlayerPrefs or, if nothing is
 * saved, from the amount of system memory. The matching preset array is applied pool by pool, and
 * GrassPools is initialized afterwards when it is set to initialize on awake, so the chosen
 * settings are already in place. In the editor, OnValidate keeps each preset array the same length
 * as the pool count.
 */
using UnityEngine;

namespace GrassKostyl
{
    [RequireComponent(typeof(GrassPools))]
    public class GrassPresetController : MonoBehaviour
    {
        public enum Quality
        {
            Low, Medium, High, None
        }

        [System.Serializable]
        public class QualityPreset
        {
            public bool enable = true;
            public int size = 100;
            public float distance = 25;
            public float multiplayer = 2;
        }
        /// <summary>
        /// Shown in the inspector, but Awake replaces it with the saved or memory-based level.
        /// </summary>
        [SerializeField] Quality quality;

        [Space]
        public QualityPreset[] lowQualityPreset;
        [Space]
        public QualityPreset[] mediumQualityPreset;
        [Space]
        public QualityPreset[] hightQualityPreset;

        GrassPools grassPools; // The main GrassPools component

        const int UndefSystemMemorySize = 0;
        /// <summary>
        /// Thresholds are in megabytes, the unit of SystemInfo.systemMemorySize, and each one is
        /// the lowest size that reaches its level.
        /// </summary>
        public int mediumQualityMemoryMinSize = 2000;
        public int highQualityMemoryMinSize = 3000;

        public Quality Quality_ => quality;

        private void Awake()
        {
            grassPools = GetComponent<GrassPools>();
            SetDefaultQuality();
            print("Set default quality: " + quality.ToString());

            // Auto setup if Awake
            if (grassPools.initOn == InitType.awake)
            {
                grassPools.Init(null);
            }
        }

        /// <summary>
        /// None matches no case, so the current pool settings stay as they are, yet None is still
        /// saved and restored on the next start.
        /// </summary>
        public void SetQuality(Quality quality)
        {
            this.quality = quality;

            switch (quality)
            {
                case Quality.Low:
                    ApplyPreset(lowQualityPreset);
                    break;

                case Quality.Medium:
                    ApplyPreset(mediumQualityPreset);
                    break;

                case Quality.High:
                    ApplyPreset(hightQualityPreset);
                    break;
            }
            PlayerPrefs.SetInt("SavedQuality", (int)quality);
        }

        /// <summary>
        /// Element i configures pool i, and only as many pools as the array has elements are
        /// changed.
        /// </summary>
        void ApplyPreset(QualityPreset[] preset)
        {
            for (int i = 0; i < preset.Length; i++)
            {
                grassPools.SetScaleMultiplayer(i, preset[i].multiplayer);
                grassPools.SetFadeDistance(i, preset[i].distance);
                grassPools.SetPoolSize(i, preset[i].size);
                grassPools.SetPoolActive(i, preset[i].enable);
            }
        }

        void SetDefaultQuality()
        {
            // -1 marks that no level has been saved yet.
            int saved = PlayerPrefs.GetInt("SavedQuality", -1);
            if (saved != -1)
            {
                SetQuality((Quality)saved);
            }
            else
            {
                SetQuality(GetPreferedQuality());
            }
        }

        public Quality GetPreferedQuality()
        {
            int memorySize = SystemInfo.systemMemorySize;
            // A reported size of 0 is treated as unknown and falls back to Medium; otherwise, with
            // the default thresholds, 1500 MB gives Low, 2500 gives Medium and 4096 gives High.
            if (memorySize == UndefSystemMemorySize)
            {
                return Quality.Medium;
            }
            else if (memorySize < mediumQualityMemoryMinSize)
            {
                return Quality.Low;
            }
            else if (memorySize < highQualityMemoryMinSize)
            {
                return Quality.Medium;
            }
            else
            {
                return Quality.High;
            }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the presets are
        /// sized right away.
        /// </summary>
        void Reset()
        {
            OnValidate();
        }

        public void OnValidate()
        {
            // In the editor, Awake may not have run yet, so the reference is fetched here.
            if (grassPools == null)
            {
                grassPools = GetComponent<GrassPools>();
            }

            if (grassPools != null)
            {
                CheckPreset(ref lowQualityPreset);
                CheckPreset(ref mediumQualityPreset);
                CheckPreset(ref hightQualityPreset);
            }
        }

        void CheckPreset(ref QualityPreset[] preset)
        {
            if (preset == null)
            {
                // A missing array becomes one slot per pool, with every slot unset.
                preset = new QualityPreset[grassPools.PoolsCount];
            }
            else
            if (preset.Length != grassPools.PoolsCount)
            {
                // Entries are kept by index: a longer array is truncated, and a shorter one gets
                // unset slots at the end.
                QualityPreset[] qp = new QualityPreset[grassPools.PoolsCount];
                for (int i = 0; i < qp.Length; i++)
                {
                    if (i < preset.Length)
                    {
                        qp[i] = preset[i];
                    }
                }
                preset = qp;
            }
        }
    }
}
