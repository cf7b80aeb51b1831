using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace GrassKostyl
{
    /// <summary>
    /// Works out, on a pool thread, which grass positions of one pool are nearest in view and their
    /// fade scale.
    /// </summary>
    public class PoolJob
    {
        // Pool data for jobs, will never change
        Pool poolData;

        // Shared associated variables
        bool[] chunksMask;
        SortedList<float, PoolId> sortedIDs;

        // private variables for calculations
        Vector3 direction;

        // Null pool id
        PoolId nullPoolId = new PoolId()
        {
            chunkId = -1,
            positionId = -1
        };

        // Thread control variables
        // isDone - work is done, released WITH handle
        // needStop - want to stop before end of work
        private bool m_IsDone = true;
        private object m_Handle = new object();
        /// <summary>
        /// Read from the main thread while the worker writes it, hence the lock around every
        /// access.
        /// </summary>
        public bool IsDone
        {
            get
            {
                bool tmp;
                lock (m_Handle)
                {
                    tmp = m_IsDone;
                }
                return tmp;
            }
            set
            {
                lock (m_Handle)
                {
                    m_IsDone = value;
                }
            }
        }

        public PoolJob(Pool poolData)
        {
            this.poolData = poolData;
            // last slot is for the sandHillsIslandBounds
            chunksMask = new bool[poolData.chunkData.positions.Length];
            // The last chunk is never culled by SetMask when it has fewer boxes than positions, so
            // its positions are always considered.
            chunksMask[chunksMask.Length - 1] = true; // sandHillsIslandBounds always true
        }

        // Useless wrapper, but ok
        public void Run(object stateInfo)
        {
            m_IsDone = false; // can we run this job? :(
            if (poolData.enable)
            {
                // The mask is built first because Process only walks chunks the mask lets through.
                SetMask(ref chunksMask, ref poolData.chunkData.AABBsXZ, poolData.fadeDistance_);
                Process(ref sortedIDs, ref poolData.chunkData.positions, ref poolData.closestIDs, ref poolData.scales, poolData.fadeDistance_, ref poolData.multiplayer_, ref chunksMask);
            }
            IsDone = true; // we have a break again
        }

        /// <summary>
        /// Marks a chunk when any of its four XZ corners lies behind-facing the camera within fade
        /// range; x/z of each Vector4 are one Z range and y/w one X range.
        /// </summary>
        void SetMask(ref bool[] mask, ref Vector4[] virtualAABBsXZ, float fadeDistance)
        {
            // Box width from the first box times 1.5; with x=0, z=10 it gives 15, and the test
            // range is never below it so small fade distances still reach nearby chunks.
            float twBoundSize = (virtualAABBsXZ[0].z - virtualAABBsXZ[0].x) * 1.5f;
            if (fadeDistance < twBoundSize)
            {
                fadeDistance = twBoundSize;
            }

            float tempDist;

            for (int boundIndex = 0; boundIndex < virtualAABBsXZ.Length; boundIndex++)
            {
                mask[boundIndex] = false;

                // Move camera position to the aabbXZ plane 
                direction.z = virtualAABBsXZ[boundIndex].x;
                direction.x = virtualAABBsXZ[boundIndex].y;
                direction.y = Pool.cameraPosition.y;
                direction = Pool.cameraPosition - direction;
                tempDist = direction.magnitude;
                
                // Beyond fade distance plus one box width, no corner can be in range, so the chunk
                // is skipped without the other corner tests.
                if (tempDist > fadeDistance + twBoundSize)
                {
                    continue;
                }
                else
                if (Vector3.Dot(direction, Pool.cameraDirection) <= 0 && tempDist < fadeDistance)
                {
                    mask[boundIndex] = true; // nice, we can break here
                }
                else // bad chec, one point failure, need to check 4 other points
                {
                    // Move camera position to the aabbXZ plane 
                    direction.z = virtualAABBsXZ[boundIndex].z;
                    direction.x = virtualAABBsXZ[boundIndex].w;
                    direction.y = Pool.cameraPosition.y;
                    direction = Pool.cameraPosition - direction;
                    if (Vector3.Dot(direction, Pool.cameraDirection) <= 0 && direction.magnitude < fadeDistance)
                    {
                        mask[boundIndex] = true; // nice, we can break here
                    }
                    else // bad chec, one point failure, need to check 3 other points
                    {
                        // Move camera position to the aabbXZ plane 
                        direction.z = virtualAABBsXZ[boundIndex].z;
                        direction.x = virtualAABBsXZ[boundIndex].y;
                        direction.y = Pool.cameraPosition.y;
                        direction = Pool.cameraPosition - direction;
                        if (Vector3.Dot(direction, Pool.cameraDirection) <= 0 && direction.magnitude < fadeDistance)
                        {
                            mask[boundIndex] = true; // nice, we can break here
                        }
                        else // bad chec, one point failure, need to check 2 other points
                        {
                            // Move camera position to the aabbXZ plane 
                            direction.z = virtualAABBsXZ[boundIndex].x;
                            direction.x = virtualAABBsXZ[boundIndex].w;
                            direction.y = Pool.cameraPosition.y;
                            direction = Pool.cameraPosition - direction;
                            if (Vector3.Dot(direction, Pool.cameraDirection) <= 0 && direction.magnitude < fadeDistance)
                            {
                                mask[boundIndex] = true; // nice, we can break here
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a list of visible positions keyed by squared distance, then copies the nearest
        /// ones into closestIDs with their scales.
        /// </summary>
        void Process(ref SortedList<float, PoolId> sortedIDs, ref List<Vector3>[] positionChunks, ref PoolId[] closestIDs, ref float[] scales, float fadeDistance, ref float multiplayer, ref bool[] mask)
        {
            // Init sortedIDs
            if (sortedIDs == null)
            {
                sortedIDs = new SortedList<float, PoolId>();
            }
            else
            {
                sortedIDs.Clear();
            }

            // Sort Closest IDs with float = magnitude
            float magnitude;
            int counter;
            for (int chunkID = 0; chunkID < positionChunks.Length; chunkID++)
            {
                if (mask[chunkID])
                {
                    for (int positionID = 0; positionID < positionChunks[chunkID].Count; positionID++)
                    {
                        direction = Pool.cameraPosition - positionChunks[chunkID][positionID];
                        // Uses the sign of the dot product to pick positions, matching the sign
                        // test in SetMask.
                        if (Vector3.Dot(direction, Pool.cameraDirection) < 0) // In camera FOV (dot product of two normilazed vector (<= 0 is the same ( < 0 is faster ) )
                        {
                            counter = 0; // anti-stuck variable
                            magnitude = direction.sqrMagnitude; // Key in sorted
                            // SortedList rejects duplicate keys, so equal distances are nudged by
                            // 0.01, or to the next float where 0.01 is too small to change a large
                            // key; after 1000 tries Add throws if the key is still taken.
                            while (sortedIDs.ContainsKey(magnitude) && counter < 1000)
                            {
                                magnitude = Mathf.Max(magnitude + 0.01f, System.MathF.BitIncrement(magnitude));
                                counter++;
                            }
                            sortedIDs.Add(magnitude, new PoolId() { chunkId = chunkID, positionId = positionID }); // Add new element
                        }
                    }
                }
            }

            // Save closest grass positions IDs
            fadeDistance *= fadeDistance; // sqr of medium = not sqrt on create threads
            int count = sortedIDs.Count;
            for (int i = 0; i < closestIDs.Length; i++)
            {
                if (i >= count) // less elements than closestIDs
                {
                    closestIDs[i] = nullPoolId;
                    scales[i] = 0;
                }
                else // work!
                {
                    closestIDs[i] = sortedIDs.Values[i];
                    // Scale falls off with squared distance: key 625 with fade 50 (2500) and
                    // multiplier 2 gives (1 - 0.25) * 2 = 1.5, clamped to 1.
                    scales[i] = (1f - sortedIDs.Keys[i] / fadeDistance) * multiplayer;
                    if (scales[i] > 1)
                    {
                        scales[i] = 1;
                    }
                    else
                    if (scales[i] < 0)
                    {
                        scales[i] = 0;
                    }
                }
            }
        }
    }
}
