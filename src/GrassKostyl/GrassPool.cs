/*
 * Keeps three fixed-size pools of instantiated grass prefabs and moves them to the positions that
 * a background GrassPoolJob picks near the camera. Init builds each pool only when that layer's
 * position chunks, creator and prefab all exist, sizes the job's result arrays to the configured
 * pool sizes and starts the job. Update polls the job. When it has finished, Update copies the
 * chosen chunk/position ids and scales onto the pooled transforms, refreshes the job's camera,
 * fade-distance and multiplier inputs from GrassController, fires onGrassProcessed and restarts
 * the job. Init must run first, as Inited signals.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GrassKostyl
{
    [RequireComponent(typeof(GrassController))]
    public class GrassPool : MonoBehaviour
    {
        /// <summary>
        /// Set only at the end of Init. Until then Update does nothing, so an uninitialised pool
        /// never touches the job.
        /// </summary>
        public bool Inited { get; private set; }
        /// <summary>
        /// Pooled transforms for layer 1. The array's length is poolSize1, or zero when the layer
        /// could not be built.
        /// </summary>
        private Transform[] pooledGrass1;
        private Transform[] pooledGrass2;
        private Transform[] pooledGrass3;
        /// <summary>
        /// Shared by Init, Update and UpdateGrass. Its closestIDs and scales arrays hold the
        /// results that SetPool reads.
        /// </summary>
        private GrassPoolJob poolJob;

        [Header("Pool 1")]
        [SerializeField]
        private float scaleMultiplayer1 = 1f;
        /// <summary>
        /// Fixes the length of both the pool and the job's result arrays. These are allocated once
        /// in Init, so a later change has no effect.
        /// </summary>
        [SerializeField] private int poolSize1 = 100;
        private GrassController grassController;
        /// <summary>
        /// The same PoolsData is given to the job, and its chunk lists are indexed by the ids the
        /// job returns.
        /// </summary>
        private PoolsData grassData;

        [Header("Pool 2")]
        [SerializeField]
        private int poolSize2 = 100;
        [SerializeField]
        private float scaleMultiplayer2 = 1f;

        [Header("Pool 3")]
        [SerializeField]
        private int poolSize3 = 100;
        [SerializeField]
        private float scaleMultiplayer3 = 1f;

        public void Init(PoolsData grassData, GrassController grassController)
        {

            this.grassController = grassController;
            this.grassData = grassData;

            {
                int i;
                // All three must be present to spawn layer 1. Otherwise the layer falls back to an
                // empty pool.
                if (grassData.positionChunks1 != null &&
                    grassController.grassCreator1 != null && 
                    grassController.grassCreator1.grassPrefab != null)
                {
                    pooledGrass1 = new Transform[poolSize1];
                    for (i = 0; i < poolSize1; i++)
                    {
                        // Each copy is parented under the creator's transform.
                        pooledGrass1[i] = Instantiate(grassController.grassCreator1.grassPrefab,
                            grassController.grassCreator1.transform).transform;
                    }
                }
                else
                {
                    // An empty array makes SetPool's loop skip this layer, while the job still
                    // gets arrays of poolSize1.
                    pooledGrass1 = new Transform[0];
                }
            }

            {
                int i;
                if (grassData.positionChunks2 != null &&
                    grassController.grassCreator2 != null &&
                    grassController.grassCreator2.grassPrefab != null)
                {
                    pooledGrass2 = new Transform[poolSize2];
                    for (i = 0; i < poolSize2; i++)
                    {
                        pooledGrass2[i] = Instantiate(grassController.grassCreator2.grassPrefab,
                            grassController.grassCreator2.transform).transform;
                    }
                }
                else
                {
                    pooledGrass2 = new Transform[0];
                }
            }

            {
                int i;
                if (grassData.positionChunks3 != null &&
                    grassController.grassCreator3 != null &&
                    grassController.grassCreator3.grassPrefab != null)
                {
                    pooledGrass3 = new Transform[poolSize3];
                    for (i = 0; i < poolSize3; i++)
                    {
                        pooledGrass3[i] = Instantiate(grassController.grassCreator3.grassPrefab,
                            grassController.grassCreator3.transform).transform;
                    }
                }
                else
                {
                    pooledGrass3 = new Transform[0];
                }
            }

            // Result arrays are sized by pool size whether or not the pool was built. The camera
            // position and direction are a snapshot taken now.
            poolJob = new GrassPoolJob(grassData)
            {
                closestIDs1 = new PoolId[poolSize1],
                closestIDs2 = new PoolId[poolSize2],
                closestIDs3 = new PoolId[poolSize3],
                scales1 = new float[poolSize1],
                scales2 = new float[poolSize2],
                scales3 = new float[poolSize3],
                multiplayer1 = scaleMultiplayer1,
                multiplayer2 = scaleMultiplayer2,
                multiplayer3 = scaleMultiplayer3,
                fadeDistance1 = grassController.Grass1Distance,
                fadeDistance2 = grassController.Grass2Distance,
                fadeDistance3 = grassController.Grass3Distance,
                cameraPosition = grassController.cameraTransform.position,
                cameraDirection = grassController.cameraTransform.forward
            };
            // The job is started before Inited is set, so the first Update already finds a running
            // job to poll.
            poolJob.Start();
            Inited = true;
        }

        private void Update()
        {
            if (Inited)
            {
                // Results are applied only when a run has finished, so pooled grass moves once per
                // job cycle, not every frame.
                if (poolJob.IsDone)
                {
                    UpdateGrass();

                    // Inputs are refreshed only between runs, after the finished run's results
                    // have been applied.
                    poolJob.cameraPosition = grassController.cameraTransform.position;
                    poolJob.cameraDirection = grassController.cameraTransform.forward;
                    poolJob.fadeDistance1 = grassController.Grass1Distance;
                    poolJob.fadeDistance2 = grassController.Grass2Distance;
                    poolJob.fadeDistance3 = grassController.Grass3Distance;
                    poolJob.multiplayer1 = scaleMultiplayer1;
                    poolJob.multiplayer2 = scaleMultiplayer2;
                    poolJob.multiplayer3 = scaleMultiplayer3;

                    // Listeners run after the pooled transforms are updated and before the next
                    // run starts.
                    if (grassController.onGrassProcessed != null)
                    {
                        grassController.onGrassProcessed();
                    }

                    poolJob.Start();
                }
            }
        }

        private void UpdateGrass()
        {
            // Each call passes one layer's pool, job results and PoolsData chunks together. All
            // three must come from the same layer number.
            SetPool(ref pooledGrass1, ref poolJob.closestIDs1,
                ref grassData.positionChunks1, ref grassData.originRotationChunks1, ref grassData.originScaleChunks1,
                ref poolJob.scales1);
            SetPool(ref pooledGrass2, ref poolJob.closestIDs2,
                ref grassData.positionChunks2, ref grassData.originRotationChunks2, ref grassData.originScaleChunks2,
                ref poolJob.scales2);
            SetPool(ref pooledGrass3, ref poolJob.closestIDs3,
                ref grassData.positionChunks3, ref grassData.originRotationChunks3, ref grassData.originScaleChunks3,
                ref poolJob.scales3);
        }

        /// <summary>
        /// For each pooled transform i, reads the job's id pair. A chunkId of -1 means no position
        /// was chosen. Example: closestIDs[3] = (2, 5) gives transform 3 positionChunks[2][5] and
        /// originRotationChunks[2][5], and a scale of originScaleChunks[2][5] * scales[3].
        /// </summary>
        private void SetPool(ref Transform[] pooledGrass, ref PoolId[] closestIDs,
            ref List<Vector3>[] positionChunks, ref List<Quaternion>[] originRotationChunks,
            ref List<Vector3>[] originScaleChunks,
            ref float[] scales)
        {
            // closestIDs and scales have poolSize entries, and pooledGrass has poolSize or zero,
            // so indexing by i stays in range.
            for (int i = 0; i < pooledGrass.Length; i++)
            {
                //Если полученный id нормальный, то ставим значение грасса
                var chunkId = closestIDs[i].chunkId;
                var positionId = closestIDs[i].positionId;
                if (chunkId != -1)
                {
                    pooledGrass[i].SetPositionAndRotation(
                        positionChunks[chunkId][positionId],
                        originRotationChunks[chunkId][positionId]);
                    pooledGrass[i].localScale = originScaleChunks[chunkId][positionId] * scales[i];
                }
                else
                {
                    // With no chosen position the transform keeps its old place and only its scale
                    // is reset from the first entry of chunk 0. This needs chunk 0 to hold at
                    // least one entry.
                    pooledGrass[i].localScale = originScaleChunks[0][0] * scales[i];
                }
            }
        }
    }
}
