using System.Collections.Generic;
using UnityEngine;

namespace GrassKostyl
{
    /// <summary>
    /// Up to three pools of grass, laid out as in ChunksData; an absent pool's arrays are null.
    /// </summary>
    public struct PoolsData
    {
        public List<Vector3>[] positionChunks1;
        public List<Vector3>[] originScaleChunks1;
        public List<Quaternion>[] originRotationChunks1;
        public Vector4[] chunksAABBsXZ1;

        public List<Vector3>[] positionChunks2;
        public List<Vector3>[] originScaleChunks2;
        public List<Quaternion>[] originRotationChunks2;
        public Vector4[] chunksAABBsXZ2;

        public List<Vector3>[] positionChunks3;
        public List<Vector3>[] originScaleChunks3;
        public List<Quaternion>[] originRotationChunks3;
        public Vector4[] chunksAABBsXZ3;
    }
}
