using System.Collections.Generic;
using UnityEngine;

namespace GrassKostyl
{
    /// <summary>
    /// One pool's grass, indexed [chunk][item] in parallel lists. AABBsXZ holds (minZ, minX, maxZ,
    /// maxX) for every chunk but the last.
    /// </summary>
    public struct ChunksData
    {
        public List<Vector3>[] positions;
        public List<Vector3>[] scales;
        public List<Quaternion>[] rotations;
        public Vector4[] AABBsXZ;
    }
}
