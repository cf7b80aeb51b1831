/*
 * Fills a square around this object with grass instances. The grid version casts a ray down from
 * each cell, skips cells that hit an excluded layer or a slope that is too steep, and aligns each
 * blade to the surface normal before applying fixed or random rotations. The other overloads
 * rebuild grass from stored per-chunk positions, rotations and scales, and GetChunksAABBs splits
 * the square into chunksOnSide by chunksOnSide bounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GrassKostyl
{
    [ExecuteInEditMode]
    public class GrassCreator : MonoBehaviour
    {
        public GameObject grassPrefab;
        [Tooltip("Смещение травы при генерации. Например, если меш приподнят.")]
        public Vector3 prefabPositionOffset;

        /// <summary>
        /// The override flags choose between these values and the prefab's own Euler angles; a
        /// random flag only counts when its override is also set.
        /// </summary>
        [HideInInspector] public bool overrideRotationX;
        [HideInInspector] public bool isRandomX;
        [HideInInspector] public float xRotation;
        [HideInInspector] public bool overrideRotationY;
        [HideInInspector] public bool isRandomY;
        [HideInInspector] public float yRotation;
        [HideInInspector] public bool overrideRotationZ;
        [HideInInspector] public bool isRandomZ;
        [HideInInspector] public float zRotation;

        public LayerMask raycastMask = -1;
        /// <summary>
        /// These layers are included in the raycast so that hitting them blocks the spot, instead
        /// of letting the ray pass through to ground below.
        /// </summary>
        public LayerMask excludeLayers = 0;

        [Space]
        [Tooltip("Редкость травы (величина обратная плотости)")]
        public float deltaXZ = 1;
        [Tooltip("Сторона квадрата")]
        public float size = 10;
        [Tooltip("Максимальный угол между нормалью и transform.Up")]
        public float maxNormalAngle = 50;
        [Tooltip("Параметр задающий количество чанков травы. Играет роль только для GrassPool и GrassPools")]
        public int chunksOnSide = 6;

        [Space]
        [Tooltip("Спавнить траву с рандомными позициями в рамках deltaXZ")]
        public bool randomize = true;
        [Tooltip("Если нужно добавить траву в ручную (как дочерние объекты), выставить true")]
        public bool childsAsSpawned = true;

        public Vector4[] GetChunksAABBs()
        {
            float minX = transform.position.x - size / 2f;
            float minZ = transform.position.z - size / 2f;

            // Each Vector4 holds one chunk as (min Z, min X, max Z, max X); i modulo chunksOnSide
            // steps along Z and i divided by it steps along X. Example: size 12 with 6 per side
            // gives chunks 2 wide, so i = 7 spans Z from minZ+2 to minZ+4 and X from minX+2 to
            // minX+4.
            Vector4[] AABBs = new Vector4[chunksOnSide * chunksOnSide];
            float deltaChunkSize = size / chunksOnSide;
            for (int i = 0; i < AABBs.Length; ++i)
            {
                AABBs[i].x = minZ + (i % chunksOnSide) * deltaChunkSize;
                AABBs[i].y = minX + (i / chunksOnSide) * deltaChunkSize;
                AABBs[i].z = minZ + ((i % chunksOnSide) + 1) * deltaChunkSize;
                AABBs[i].w = minX + ((i / chunksOnSide) + 1) * deltaChunkSize;
            }

            return AABBs;
        }

        private GenerationValues GetGValues()
        {
            // Example: size 10 and deltaXZ 1 give 10 cells per side and 100 rays; the cast
            // truncates, so size 10 and deltaXZ 3 give 3.
            GenerationValues values = new GenerationValues { width = (int)(size / deltaXZ) };
            values.minX = transform.position.x - size / 2;
            values.minZ = transform.position.z - size / 2;
            values.totalMask = raycastMask | excludeLayers;
            values.originEuler = grassPrefab.transform.eulerAngles;
            values.position = transform.position;

            if (overrideRotationX)
            {
                values.xRot = xRotation;
                values.xRand = isRandomX;
            }
            else
            {
                values.xRot = grassPrefab.transform.eulerAngles.x;
                values.xRand = false;
            }

            if (overrideRotationY)
            {
                values.yRot = yRotation;
                values.yRand = isRandomY;
            }
            else
            {
                values.yRot = grassPrefab.transform.eulerAngles.y;
                values.yRand = false;
            }

            if (overrideRotationZ)
            {
                values.zRot = zRotation;
                values.zRand = isRandomZ;
            }
            else
            {
                values.zRot = grassPrefab.transform.eulerAngles.z;
                values.zRand = false;
            }

            return values;
        }

        private Vector3 GetSpawnPosition(int x, int y, GenerationValues values)
        {
            if (randomize)
            {
                // Randomized spots shift by up to one full deltaXZ each way on X and Z, so
                // neighbouring cells can overlap.
                return new Vector3(values.minX + x * deltaXZ + deltaXZ * Random.Range(-1f, 1f),
                values.position.y,
                values.minZ + y * deltaXZ + deltaXZ * Random.Range(-1f, 1f));
            }
            else
            {
                // Grid spots run from minX to minX + (width − 1) · deltaXZ.
                return new Vector3(values.minX + x * deltaXZ,
                values.position.y,
                values.minZ + y * deltaXZ);
            }

        }

        public void GenerateGrass()
        {
            GenerationValues generationValues = GetGValues();

            for (int i = 0; i < generationValues.width; i++)
            {
                for (int j = 0; j < generationValues.width; j++)
                {
                    Vector3 position = GetSpawnPosition(i, j, generationValues);
                    Vector3 normal = Vector3.zero;

                    RaycastHit hit;
                    // The ray starts at this object's height, so only surfaces below it can be
                    // found.
                    if (Physics.Raycast(position, Vector3.down, out hit, Mathf.Infinity, generationValues.totalMask))
                    {
                        // The shift binds tighter than the and, so this tests the hit layer's bit
                        // against excludeLayers; a hit on such a layer drops the cell.
                        int mask = 1 << hit.collider.gameObject.layer & excludeLayers;
                        if (mask == 0)
                        {
                            position.y = hit.point.y;
                            normal = hit.normal;

                            // Cells whose surface tilts more than maxNormalAngle from this
                            // object's up direction get no grass.
                            if (Mathf.Abs(Vector3.Angle(normal, transform.up)) > maxNormalAngle)
                                continue;

                            Transform instantiated = Instantiate(grassPrefab, position, Quaternion.Euler(generationValues.originEuler), transform).transform;

                            // The offset is applied in world space, before the normal alignment.
                            instantiated.Translate(prefabPositionOffset, Space.World);

                            // Setting up to the normal replaces the orientation given at
                            // Instantiate, and the Rotate calls below add their angles around
                            // world axes.
                            instantiated.up = normal;
                            instantiated.eulerAngles = new Vector3(instantiated.eulerAngles.x, instantiated.eulerAngles.y, instantiated.eulerAngles.z);


                            // Random angles come from the integer Range overload, so they are
                            // whole degrees from 0 to 359.
                            instantiated.Rotate(Vector3.right, generationValues.xRand ? Random.Range(0, 360) : generationValues.xRot, Space.World);
                            instantiated.Rotate(Vector3.up, generationValues.yRand ? Random.Range(0, 360) : generationValues.yRot, Space.World);
                            instantiated.Rotate(Vector3.forward, generationValues.zRand ? Random.Range(0, 360) : generationValues.zRot, Space.World);
                        }
                    }
                }
            }
        }

        public struct GenerationValues
        {
            public int width;
            public float minX;
            public float minZ;

            public float xRot;
            public float yRot;
            public float zRot;

            public bool xRand;
            public bool yRand;
            public bool zRand;

            public Vector3 originEuler;
            public Vector3 position;

            public LayerMask totalMask;
        }

        public void GenerateGrass(ChunksData chunkData)
        {
            // positions, rotations and scales must share the same chunk count and per-chunk
            // lengths, because one index pair reads all three.
            for (int i = 0; i < chunkData.positions.Length; ++i)
            {
                for (int j = 0; j < chunkData.positions[i].Count; ++j)
                {
                    Transform instantiated = Instantiate(grassPrefab, chunkData.positions[i][j], chunkData.rotations[i][j], transform).transform;
                    instantiated.localScale = chunkData.scales[i][j];
                }
            }
        }

        public void GenerateGrass(PoolsData poolsData, params int[] poolIds)
        {
            Transform spawned = null;
            for (int i = 0; i < poolIds.Length; ++i)
            {
                // Ids 1 to 3 pick a pool's data; any other id is ignored, and a repeated id spawns
                // that pool again.
                switch (poolIds[i])
                {
                    case 1:
                        SpawnGrass(spawned, ref poolsData.positionChunks1, ref poolsData.originScaleChunks1, ref poolsData.originRotationChunks1);
                        break;
                    case 2:
                        SpawnGrass(spawned, ref poolsData.positionChunks2, ref poolsData.originScaleChunks2, ref poolsData.originRotationChunks2);
                        break;
                    case 3:
                        SpawnGrass(spawned, ref poolsData.positionChunks3, ref poolsData.originScaleChunks3, ref poolsData.originRotationChunks3);
                        break;
                }
            }
        }

        private void SpawnGrass(Transform spawned, ref List<Vector3>[] positionChunks, ref List<Vector3>[] originScaleChunks, ref List<Quaternion>[] originRotationChunks)
        {
            // A pool with no position data is skipped; otherwise its scale and rotation lists must
            // match the position lists in shape.
            if (positionChunks != null)
            {
                for (int i = 0; i < positionChunks.Length; ++i)
                {
                    for (int j = 0; j < positionChunks[i].Count; ++j)
                    {
                        spawned = Instantiate(grassPrefab, positionChunks[i][j], originRotationChunks[i][j], transform).transform;
                        spawned.localScale = originScaleChunks[i][j];
                    }
                }
            }
        }
    }

}
