/*
 * Reads baked grass instance data from a binary TextAsset loaded through Resources at
 * GrassData/GrassData plus a file id. Both loaders compare a leading version int with VERSION and
 * then decode pool blocks through ReadChunk: LoadPoolsData reads exactly three blocks into the
 * numbered fields of PoolsData, while LoadChunksData reads a pool count and then that many blocks.
 * Errors and version mismatches are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GrassKostyl
{
    public class PoolDataLoader
    {
        const int VERSION = 1;

        /// <summary>
        /// Returns a PoolsData even on failure: blocks read before an error stay filled and the
        /// rest keep their initial values. The default id loads GrassData/GrassData_1.
        /// </summary>
        public static PoolsData LoadPoolsData(string fileId = "_1") {
            PoolsData data = new PoolsData();

            try {
                TextAsset textAsset = Resources.Load("GrassData/GrassData" + fileId) as TextAsset;
                Stream stream = new MemoryStream(textAsset.bytes);
                using (BinaryReader reader = new BinaryReader(stream)) {
                    int version = reader.ReadInt32();
                    if (version == VERSION) {
                        ReadChunk(reader, ref data.positionChunks1, ref data.originScaleChunks1, ref data.originRotationChunks1, ref data.chunksAABBsXZ1);
                        ReadChunk(reader, ref data.positionChunks2, ref data.originScaleChunks2, ref data.originRotationChunks2, ref data.chunksAABBsXZ2);
                        ReadChunk(reader, ref data.positionChunks3, ref data.originScaleChunks3, ref data.originRotationChunks3, ref data.chunksAABBsXZ3);
                    }
                    else {
                        Debug.LogError("GrassData" + fileId + " has version " + version + ", not " + VERSION);
                    }
                }
            }
            catch (Exception e){
                Debug.LogError(e);
            }

            return data;
        }

        /// <summary>
        /// Returns null when the version differs or reading fails before the pool count is read;
        /// otherwise the array has one entry per pool.
        /// </summary>
        public static ChunksData[] LoadChunksData(string fileId = "_1"){
            ChunksData[] data = null;

            try {
                TextAsset textAsset = Resources.Load("GrassData/GrassData" + fileId) as TextAsset;
                Stream stream = new MemoryStream(textAsset.bytes);
                using (BinaryReader reader = new BinaryReader(stream)) {
                    int version = reader.ReadInt32();
                    if (version == VERSION) {
                        int poolCount = reader.ReadInt32();
                        data = new ChunksData[poolCount];
                        for (int i = 0; i < data.Length; i++){
                            ReadChunk(reader, ref data[i].positions, ref data[i].scales, ref data[i].rotations, ref data[i].AABBsXZ);
                        }
                    }
                    else {
                        Debug.LogError("GrassData" + fileId + " has version " + version + ", not " + VERSION);
                    }
                }
            }
            catch (Exception e){
                Debug.LogError(e);
            }

            return data;
        }

        /// <summary>
        /// Block layout: an int chunk count, where -1 marks an absent pool and leaves the ref
        /// arguments unchanged; then per chunk an int instance count followed by 10 floats per
        /// instance (position xyz, scale xyz, rotation xyzw); then chunkCount - 1 Vector4 XZ
        /// bounds. For example, 4 chunks of 2 instances each read 5 ints and 80 + 12 = 92 floats.
        /// </summary>
        private static void ReadChunk(BinaryReader reader, 
                                     ref List<Vector3>[] positionChunks,
                                     ref List<Vector3>[] originScaleChunks,
                                     ref List<Quaternion>[] originRotationChunks,
                                     ref Vector4[] chunksAABBsXZ)
        {
            int chunkCount = reader.ReadInt32();
            if (chunkCount == -1) return;

            positionChunks          = new List<Vector3>[chunkCount];
            originScaleChunks       = new List<Vector3>[chunkCount];
            originRotationChunks    = new List<Quaternion>[chunkCount];



            for (int i = 0; i < chunkCount; i++) {
                int positionsCount = reader.ReadInt32();

                // Capacities are set to the known count so the three lists fill without
                // reallocating.
                positionChunks[i]       = new List<Vector3>(positionsCount);
                originScaleChunks[i]    = new List<Vector3>(positionsCount);
                originRotationChunks[i] = new List<Quaternion>(positionsCount);

                for (int j = 0; j < positionsCount; j++) {
                    positionChunks[i].Add(new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                    originScaleChunks[i].Add(new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                    originRotationChunks[i].Add(new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                }
            }

            chunksAABBsXZ = new Vector4[chunkCount - 1];
            for (int i = 0; i < chunkCount - 1; i++) {
                chunksAABBsXZ[i] = new Vector4(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            }
        }
    }
}
