using UnityEngine;

namespace GrassKostyl
{
    /// <summary>
    /// Holds one grass layer's settings and the buffers its background job reads and writes; the
    /// threads never touch Unity objects here.
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        // Static variables
        // Shared across all classes
        public static Vector3 cameraPosition;
        /// <summary>
        /// Written by the main thread and read by every job without a lock, so a job may see a
        /// position and direction from different frames.
        /// </summary>
        public static Vector3 cameraDirection;

        // The variables to control pool behaviour
        public bool enable = true;
        public GrassCreator grassCreator;
        public int size = 100;
        public float fadeDistance = 50;
        public float scaleMultiplayer = 1;
        [HideInInspector] public bool enableNew = false;
        [HideInInspector] public bool needToUpdateSizes = false;
        [HideInInspector] public int newSize = 0;
        [HideInInspector] public Transform[] spawned;
        /// <summary>
        /// Working copies the job reads, kept apart from the inspector values.
        /// </summary>
        [HideInInspector] public float fadeDistance_;
        [HideInInspector] public float multiplayer_;

        // Data for threads, can't use GrassCreator
        // Can't use Gameobject/Transform too
        [HideInInspector] public ChunksData chunkData;
        /// <summary>
        /// Filled by PoolJob; entries past the number of visible positions hold chunkId -1 and
        /// positionId -1 with scale 0.
        /// </summary>
        [HideInInspector] public PoolId[] closestIDs;
        [HideInInspector] public float[] scales;
    }
}
