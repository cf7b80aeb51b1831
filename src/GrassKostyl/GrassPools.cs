/*
 * Keeps a fixed number of grass instances per pool and moves them each cycle to positions picked
 * by background jobs from chunk data loaded by file id. Init loads or reuses the chunk data, sizes
 * each enabled pool, instantiates its prefabs and starts PoolJobsController. Each Update checks
 * whether the jobs are done; if so ProcessPools places the instances, onGrassProcessed is raised,
 * UpdatePoolsValues applies pending toggles, resizes and settings along with the camera pose, and
 * the jobs run again if any pool is enabled. After Init, setters record requests that take effect
 * at that point of the cycle.
 */
using UnityEngine;
namespace GrassKostyl {
    public class GrassPools : MonoBehaviour {
        /// <summary>
        /// Static, so the cache is shared by every GrassPools instance and survives scene changes;
        /// two components using "_1" load it once, while one using "_2" replaces it for all.
        /// </summary>
        private static ChunksData[] chunksData;
        private static string loadedDataId;

        public string grassDataFileId = "_1";
        public InitType initOn;
        public Transform cameraTransform;
        public bool Inited { get; private set; }
        [SerializeField] private Pool[] pools;
        /// <summary>
        /// A null array is replaced by an empty one, so the count is 0 rather than an exception.
        /// </summary>
        public int PoolsCount {
            get {
                if (pools == null) {
                    pools = new Pool[0];
                }
                return pools.Length;
            }
        }
        private PoolJobsController jobsController;
        public System.Action onGrassProcessed;
        private bool active;
        private void Awake() {
            // Awake initialisation is skipped when a GrassPresetController sits on the same
            // object.
            if (initOn == InitType.awake && ! GetComponent<GrassPresetController>()) {
                Init();
            }
        }
        private void Start() {
            if (initOn == InitType.start) {
                Init();
            }
        }
        private void OnEnable() {
            if (initOn == InitType.enable) {
                Init();
            }
        }

        /// <summary>
        /// Runs once; later calls do nothing while Inited is true. With no pools it returns without
        /// setting Inited, so Update stays idle. enablePools, when given, overrides each pool's
        /// enable flag by pool index.
        /// </summary>
        public void Init(bool[] enablePools = null) {
            if (!Inited) {
                Inited = false;
                if (pools.Length == 0) {
                    return;
                }
                jobsController = new PoolJobsController();

                if (loadedDataId != grassDataFileId) {
                    chunksData = PoolDataLoader.LoadChunksData(grassDataFileId);
                    loadedDataId = grassDataFileId;
                }

                Pool pool;
                for (int i = 0; i < pools.Length; i++) {
                    pool = pools[i];
                    // Every pool with no loaded chunk data is switched off.
                    if (i >= chunksData.Length) {
                        pool.enable = false;
                        pool.enableNew = false;
                        continue;
                    }
                    // Without overrides enableNew mirrors enable, so no toggle is pending when
                    // Update first runs.
                    if (enablePools != null) {
                        pool.enable = enablePools[i];
                        pool.enableNew = enablePools[i];
                    }
                    else {
                        pool.enableNew = pool.enable;
                    }
                    pool.chunkData = chunksData[i];
                    if (pool.enable) {
                        // A resize requested before Init is applied here; needToUpdateSizes stays
                        // set, so the first UpdatePoolsValues rebuilds the arrays at newSize and
                        // moves these same instances into them.
                        if (pool.needToUpdateSizes) {
                            pool.size = pool.newSize;
                        }
                        pool.scales = new float[pool.size];
                        pool.closestIDs = new PoolId[pool.size];
                        pool.spawned = new Transform[pool.size];
                        // Snapshots of the settings, refreshed only in UpdatePoolsValues between
                        // job runs.
                        pool.multiplayer_ = pool.scaleMultiplayer;
                        pool.fadeDistance_ = pool.fadeDistance;
                        for (int s = 0; s < pool.size; s++) {
                            pool.spawned[s] = Instantiate(pool.grassCreator.grassPrefab, pool.grassCreator.transform).transform;
                        }
                    }
                    else {
                        pool.spawned = new Transform[0];
                    }

                }
                // Camera pose is static on Pool, so all pools share one value.
                Pool.cameraPosition = cameraTransform.position;
                Pool.cameraDirection = cameraTransform.forward;
                jobsController.Init(pools);
                active = false;
                // Jobs are started only when at least one pool is enabled.
                for (int i = 0; i < pools.Length; i++) {
                    if (pools[i].enable) {
                        active = true;
                        break;
                    }
                }
                if (active) {
                    jobsController.Run();
                }
                Inited = true;
            }
        }
        private void Update() {
            if (Inited) {
                
                // Results are applied before UpdatePoolsValues resizes anything, so closestIDs and
                // scales are read at the size the finished run used.
                if (jobsController.IsDone()) {
                    ProcessPools();
                    if (onGrassProcessed != null) {
                        onGrassProcessed();
                    }
                    UpdatePoolsValues();
                    active = false;
                    for (int i = 0; i < pools.Length; i++) {
                        if (pools[i].enable) {
                            active = true;
                            break;
                        }
                    }
                    if (active) {
                        jobsController.Run();
                    }
                }
            }
        }
        private void UpdatePoolsValues() {
            Pool.cameraPosition = cameraTransform.position;
            Pool.cameraDirection = cameraTransform.forward;
            Pool pool;
            for (int i = 0; i < pools.Length; i++) {
                pool = pools[i];
                // A pending toggle: disabling destroys every instance and leaves an empty array.
                if (pool.enable != pool.enableNew) {
                    if (pool.enable) {
                        //destroy
                        for (int s = 0; s < pool.spawned.Length; s++) {
                            Destroy(pool.spawned[s].gameObject);
                        }
                        pool.spawned = new Transform[0];
                    }
                    else {

                        // Re-enabling finds spawned empty, so a resize to the current size is
                        // queued; with size 50 and nothing spawned, the block below instantiates
                        // 50 objects. This also allocates scales and closestIDs for a pool that
                        // started disabled.
                        if (!pool.needToUpdateSizes && pool.size != pool.spawned.Length) {
                            pool.needToUpdateSizes = true;
                            pool.newSize = pool.size;
                        }
                    }

                    pool.enable = pool.enableNew;
                }

                if (pool.enable) {
                    pool.multiplayer_ = pool.scaleMultiplayer;
                    pool.fadeDistance_ = pool.fadeDistance;
                    // Builds arrays at newSize, moving existing instances slot by slot and
                    // instantiating where the old slot is null or beyond the old length; growing 6
                    // to 10 keeps slots 0-5 and creates 6-9.
                    if (pool.needToUpdateSizes) {
                        pool.scales = new float[pool.newSize];
                        pool.closestIDs = new PoolId[pool.newSize];
                        Transform[] newSpawned = new Transform[pool.newSize];
                        for (int s = 0; s < newSpawned.Length; s++) {
                            if (pool.spawned.Length > s) {
                                if (pool.spawned[s] == null) {
                                    //make new
                                    newSpawned[s] = Instantiate(pool.grassCreator.grassPrefab, pool.grassCreator.transform).transform;
                                }
                                else {
                                    //copy
                                    newSpawned[s] = pool.spawned[s];
                                    // Cleared so the shrink pass below does not destroy an
                                    // instance that was moved.
                                    pool.spawned[s] = null;
                                }
                            }
                            else {
                                //make new
                                newSpawned[s] = Instantiate(pool.grassCreator.grassPrefab, pool.grassCreator.transform).transform;
                            }

                        }
                        //destroy all nulls left
                        if (pool.newSize < pool.size) {
                            // Only a shrink leaves instances behind: going 10 to 6 moves slots 0-5
                            // and destroys the old 6-9.
                            for (int s = 0; s < pool.spawned.Length; s++) {
                                if (pool.spawned[s] != null) {
                                    Destroy(pool.spawned[s].gameObject);
                                }
                            }
                        }

                        pool.size = pool.newSize;
                        pool.spawned = newSpawned;
                        pool.needToUpdateSizes = false;

                    }
                }


            }
        }
        
        /// <summary>
        /// Places each instance of every enabled pool at the chunk position chosen for it, with its
        /// rotation, and its chunk scale multiplied by the pool's per-instance scale factor.
        /// </summary>
        private void ProcessPools() {
            for (int pr = 0; pr < pools.Length; pr++) {
                if (pools[pr].enable) {
                    int chunkId, posId;
                    for (int i = 0; i < pools[pr].spawned.Length; i++) {
                        chunkId = pools[pr].closestIDs[i].chunkId;
                        posId = pools[pr].closestIDs[i].positionId;
                        // chunkId -1 marks a slot with no chosen position; it is hidden by zero
                        // scale rather than deactivated.
                        if (chunkId != -1) {
                            pools[pr].spawned[i].SetPositionAndRotation(pools[pr].chunkData.positions[chunkId][posId], pools[pr].chunkData.rotations[chunkId][posId]);
                            pools[pr].spawned[i].localScale = pools[pr].chunkData.scales[chunkId][posId] * pools[pr].scales[i];
                        }
                        else {
                            pools[pr].spawned[i].localScale = Vector3.zero;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Before Init the flag is set directly and read by Init; afterwards the request waits in
        /// enableNew until UpdatePoolsValues.
        /// </summary>
        public void SetPoolActive(int poolId, bool enable) {
            if (Inited) {
                pools[poolId].enableNew = enable;
            }
            else {
                pools[poolId].enable = enable;
            }
        }

        /// <summary>
        /// Setting the current size again clears a pending request: size 20, then 30, then 20
        /// leaves no resize.
        /// </summary>
        public void SetPoolSize(int poolId, int newSize) {
            pools[poolId].needToUpdateSizes = !(pools[poolId].size == newSize);
            pools[poolId].newSize = newSize;
        }

        /// <summary>
        /// Values below 0.01 are raised to 0.01, so 0 becomes 0.01; the change reaches the jobs
        /// when UpdatePoolsValues copies it.
        /// </summary>
        public void SetFadeDistance(int poolId, float value) {
            if (value < 0.01f) {
                value = 0.01f;
            }
            pools[poolId].fadeDistance = value;
        }
        public float GetFadeDistance(int poolId) {
            return pools[poolId].fadeDistance;
        }
        public GrassCreator GetGrassCreator(int poolId) {
            return pools[poolId].grassCreator;
        }
        public void SetScaleMultiplayer(int poolId, float multiplayer) {
            pools[poolId].scaleMultiplayer = multiplayer;
        }
        #region for updating script in editor and presets
        /// <summary>
        /// Editor callbacks forward to the GrassPresetController on the same object, if any.
        /// </summary>
        private void Reset() {
            OnValidate();
        }
        private void OnValidate() {
            UpdatePresets();
        }

        private void UpdatePresets() {
            GrassPresetController pc = GetComponent<GrassPresetController>();
            if (pc != null) {
                pc.OnValidate();
            }
        }
        #endregion
    }
}
