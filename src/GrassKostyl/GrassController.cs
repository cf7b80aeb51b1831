/*
 * Sets up grass for one camera in one of three modes and keeps it updated each frame. Init loads
 * pool data by file id and either hands it to a GrassPool component in pool mode or has up to
 * three GrassCreator objects generate grass, remembering each prefab's layer. In the non-pool
 * modes UpdateCamera writes the three distances into the camera's per-layer cull distances. In
 * scale mode the grass objects found on those layers are collected once, and a DistancesJob is
 * restarted whenever it finishes; its per-object factors multiply the recorded original scales.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GrassKostyl {
    public class GrassController : MonoBehaviour {
        public enum GrassType { simpleCulling, scale, pool };


        /// <summary>
        /// Must be assigned before Init, which reads its transform and changes its culling
        /// settings.
        /// </summary>
        public new Camera camera;
        [SerializeField] private GrassType grassType;
        [SerializeField] private bool cullSpherical;
        public int Grass1Layer { get; private set; }
        public int Grass2Layer { get; private set; }
        public int Grass3Layer { get; private set; }

        public GrassCreator grassCreator1, grassCreator2, grassCreator3;
        [HideInInspector] public Transform cameraTransform;

        [Header("Pool 1")]
        [SerializeField] private float grass1Distance = 20f;
        [Header("Pool 2")]
        [SerializeField] private float grass2Distance = 10f;
        [Header("Pool 3")]
        [SerializeField] private float grass3Distance = 10f;
        public string grassDataFileId = "_1";

        /// <summary>
        /// Per-group multipliers handed to the distance job at setup and again before every
        /// restart; hidden in the Inspector but still serialized.
        /// </summary>
        [HideInInspector, SerializeField] private float multiplayer1 = 1f;
        [HideInInspector, SerializeField] private float multiplayer2 = 1f;
        [HideInInspector, SerializeField] private float multiplayer3 = 1f;

        public bool Inited { get; private set; }
        public GrassType GrassType_ {
            get {
                return grassType;
            }
        }
        public float Grass1Distance {
            get {
                return grass1Distance;
            }
            // Reaches the camera at once through UpdateCamera, which does nothing before Init or
            // in pool mode; in scale mode the job picks up the new value at its next restart.
            set {
                grass1Distance = value;
                UpdateCamera();
            }
        }
        public float Grass2Distance {
            get {
                return grass2Distance;
            }
            set {
                grass2Distance = value;
                UpdateCamera();
            }
        }
        public float Grass3Distance {
            get {
                return grass3Distance;
            }
            set {
                grass3Distance = value;
                UpdateCamera();
            }
        }

        public System.Action onGrassProcessed;
        private DistancesJob distancesJob;

        /// <summary>
        /// Filled only in scale mode; index i in each list matches index i of the origin-scale
        /// array and of the job's alpha array for that group.
        /// </summary>
        private List<Transform> grass1Transforms, grass2Transforms, grass3Transforms;
        private Vector3[] grass1OriginScales, grass2OriginScales, grass3OriginScales;

        public void Init() {
            PoolsData poolsData = PoolDataLoader.LoadPoolsData(grassDataFileId);
            camera.layerCullSpherical = cullSpherical;
            cameraTransform = camera.transform;
            // Pool mode returns here without setting the grass layers or cull distances; if no
            // GrassPool component is found, execution falls through to the creator path used by
            // the other modes.
            if (grassType == GrassType.pool) {
                GrassPool pool = GetComponent<GrassPool>();
                if (pool != null) {
                    pool.Init(poolsData, this);
                    Inited = true;
                    return;
                }
            }

            // Each creator gets its group number (1, 2 or 3) in a one-element array; a missing
            // creator leaves that layer property unset.
            if (grassCreator1 != null) {
                Grass1Layer = grassCreator1.grassPrefab.layer;
                grassCreator1.GenerateGrass(poolsData, new int[] { 1 });
            }
            if (grassCreator2 != null) {
                Grass2Layer = grassCreator2.grassPrefab.layer;
                grassCreator2.GenerateGrass(poolsData, new int[] { 2 });
            }
            if (grassCreator3 != null) {
                Grass3Layer = grassCreator3.grassPrefab.layer;
                grassCreator3.GenerateGrass(poolsData, new int[] { 3 });
            }
            // Inited has to be true before UpdateCamera, which otherwise skips the cull distances.
            Inited = true;
            UpdateCamera();
            if (grassType == GrassType.scale) {
                SetupScalableGrass();                
            }
        }

        private void SetupScalableGrass() {
            grass1Transforms = new List<Transform>();
            grass2Transforms = new List<Transform>();
            grass3Transforms = new List<Transform>();
            // Scans every GameObject once, so objects created later are not tracked. The else-if
            // chain puts an object in the first group whose layer matches, so groups sharing a
            // layer all land in the earliest group's list.
            GameObject[] ts = FindObjectsOfType<GameObject>();
            for (int i = 0; i < ts.Length; i++) {
                if (ts[i].layer == Grass1Layer) {
                    grass1Transforms.Add(ts[i].transform);
                }
                else if (ts[i].layer == Grass2Layer) {
                    grass2Transforms.Add(ts[i].transform);
                }
                else if (ts[i].layer == Grass3Layer) {
                    grass3Transforms.Add(ts[i].transform);
                }
            }
            // Grass positions are captured only here, while cameraPosition and the distances are
            // refreshed before every restart.
            distancesJob = new DistancesJob() {
                cameraPosition = cameraTransform.position,
                multiplayer1 = this.multiplayer1,
                multiplayer2 = this.multiplayer2,
                multiplayer3 = this.multiplayer3,
                fadeDistance1 = grass1Distance,
                fadeDistance2 = grass2Distance,
                fadeDistance3 = grass3Distance
            };
            Vector3[] positions1, positions2, positions3;
            // A missing creator gets an empty position array and leaves its origin-scale array
            // null, which is how ScaleGrass knows to skip that group.
            if (grassCreator1 != null) {
                positions1 = new Vector3[grass1Transforms.Count];
                grass1OriginScales = new Vector3[grass1Transforms.Count];
                for (int i = 0; i < positions1.Length; i++) {
                    positions1[i] = grass1Transforms[i].position;
                    grass1OriginScales[i] = grass1Transforms[i].localScale;
                }
            }
            else {
                positions1 = new Vector3[0];
            }
            distancesJob.grass1Positions = positions1;
            if (grassCreator2 != null) {
                positions2 = new Vector3[grass2Transforms.Count];
                grass2OriginScales = new Vector3[grass2Transforms.Count];
                for (int i = 0; i < positions2.Length; i++) {
                    positions2[i] = grass2Transforms[i].position;
                    grass2OriginScales[i] = grass2Transforms[i].localScale;
                }
            }
            else {
                positions2 = new Vector3[0];
            }
            distancesJob.grass2Positions = positions2;
            if (grassCreator3 != null) {
                positions3 = new Vector3[grass3Transforms.Count];
                grass3OriginScales = new Vector3[grass3Transforms.Count];
                for (int i = 0; i < positions3.Length; i++) {
                    positions3[i] = grass3Transforms[i].position;
                    grass3OriginScales[i] = grass3Transforms[i].localScale;
                }
            }
            else {
                positions3 = new Vector3[0];
            }
            distancesJob.grass3Positions = positions3;
            distancesJob.Start();
        }

        private float[] distances;
        public void UpdateCamera() {
            if (Inited && grassType != GrassType.pool) {
                // Unity's layerCullDistances is indexed by layer number and holds 32 entries; the
                // edited array only takes effect once it is assigned back to the camera.
                distances = camera.layerCullDistances;
                if (grassCreator1 != null) {
                    distances[Grass1Layer] = grass1Distance;
                }
                if (grassCreator2 != null) {
                    distances[Grass2Layer] = grass2Distance;
                }
                if (grassCreator3 != null) {
                    distances[Grass3Layer] = grass3Distance;
                }
                camera.layerCullDistances = distances;
            }
        }

        /// <summary>
        /// Rescales from the stored original each time so factors do not compound over frames; an
        /// original (1, 2, 1) with factor 0.5 becomes (0.5, 1, 0.5).
        /// </summary>
        private void ScaleGrass() {
            if (grass1OriginScales != null) {
                for (int i = 0; i < grass1OriginScales.Length; i++) {
                    grass1Transforms[i].localScale = grass1OriginScales[i] * distancesJob.alpha1[i];
                }
            }
            if (grass2OriginScales != null) {
                for (int i = 0; i < grass2OriginScales.Length; i++) {
                    grass2Transforms[i].localScale = grass2OriginScales[i] * distancesJob.alpha2[i];
                }
            }
            if (grass3OriginScales != null) {
                for (int i = 0; i < grass3OriginScales.Length; i++) {
                    grass3Transforms[i].localScale = grass3OriginScales[i] * distancesJob.alpha3[i];
                }
            }
        }
        private void Update() {
            // grassType is tested first, so distancesJob, which exists only in scale mode, is
            // never touched otherwise. The finished results are applied and onGrassProcessed
            // raised before the inputs are refreshed and the job started again.
            if (grassType == GrassType.scale && Inited && distancesJob.IsDone) {

                ScaleGrass();
                if (onGrassProcessed != null) {
                    onGrassProcessed();
                }
                UpdateDistancesJob();
                distancesJob.Start();
            }
        }

        /// <summary>
        /// Copies the current camera position, distances and multipliers into the job so the next
        /// run uses them.
        /// </summary>
        private void UpdateDistancesJob() {
            distancesJob.cameraPosition = cameraTransform.position;
            distancesJob.fadeDistance1 = grass1Distance;
            distancesJob.fadeDistance2 = grass2Distance;
            distancesJob.fadeDistance3 = grass3Distance;
            distancesJob.multiplayer1 = multiplayer1;
            distancesJob.multiplayer2 = multiplayer2;
            distancesJob.multiplayer3 = multiplayer3;
        }
    }
}
