/*
 * Picks, for up to three grass layers, the points nearest the camera and gives each one a fade
 * scale. For each layer whose chunk list exists, ThreadFunction first runs SetMasks to flag chunks
 * that have a corner close to and in front of the camera. It then runs Process, which sorts the
 * points of the flagged chunks by distance and fills that layer's closestIDs and scales arrays.
 * The caller sets the camera vectors, fade distances, multipliers and output arrays before the job
 * runs. The chunk lists and AABBs are taken by reference from the PoolsData passed to the
 * constructor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GrassKostyl {

  public class GrassPoolJob : ThreadedJob {

    public float fadeDistance1;
    public float multiplayer1;
    public float fadeDistance2;
    public float multiplayer2;
    public float fadeDistance3;
    public float multiplayer3;
    public Vector3 cameraPosition;
    public Vector3 cameraDirection;
    public PoolId[] closestIDs1;
    public PoolId[] closestIDs2;
    public PoolId[] closestIDs3;
    public float[] scales1;
    public float[] scales2;
    public float[] scales3;
    public Vector3[] grassPositions1;
    public Vector3[] grassPositions2;
    public Vector3[] grassPositions3;

    /// <summary>
    /// Per-chunk bounds on the ground plane. SetMasks reads the x and z components as world z, and
    /// the y and w components as world x.
    /// </summary>
    Vector4[] chunksAABBsXZ1;
    Vector4[] chunksAABBsXZ2;
    Vector4[] chunksAABBsXZ3;

    List<Vector3>[] positionChunks1;
    List<Vector3>[] positionChunks2;
    List<Vector3>[] positionChunks3;
    
    /// <summary>
    /// Rebuilt by Process on every run and keyed by a point's distance to the camera, so Values
    /// come out nearest first.
    /// </summary>
    SortedList<float, PoolId> sortedIDs1;
    SortedList<float, PoolId> sortedIDs2;
    SortedList<float, PoolId> sortedIDs3;

    public bool[] chunksMask1;
    public bool[] chunksMask2;
    public bool[] chunksMask3;

    /// <summary>
    /// Scratch vector shared by SetMasks and Process; it is overwritten before each use.
    /// </summary>
    Vector3 direction;

    PoolId nullPoolId = new PoolId { chunkId = -1, positionId = -1 };

    public GrassPoolJob(PoolsData grassData) {
      positionChunks1 = grassData.positionChunks1;
      positionChunks2 = grassData.positionChunks2;
      positionChunks3 = grassData.positionChunks3;

      chunksAABBsXZ1 = grassData.chunksAABBsXZ1;
      chunksAABBsXZ2 = grassData.chunksAABBsXZ2;
      chunksAABBsXZ3 = grassData.chunksAABBsXZ3;

      // Only the last chunk starts flagged; SetMasks rewrites each entry it has an AABB for before
      // Process reads the mask.
      if (positionChunks1 != null) {
        chunksMask1 = new bool[positionChunks1.Length];
        chunksMask1[chunksMask1.Length - 1] = true;
      }
      if (positionChunks2 != null) {
        chunksMask2 = new bool[positionChunks2.Length];
        chunksMask2[chunksMask2.Length - 1] = true;
      }
      if (positionChunks3 != null) {
        chunksMask3 = new bool[positionChunks3.Length];
        chunksMask3[chunksMask3.Length - 1] = true;
      }

    }

    protected override void ThreadFunction() {
      // A layer with a null chunk list is skipped, so its mask, outputs and sorted list are left
      // untouched.
      if (positionChunks1 != null) {
        SetMasks(ref chunksMask1, ref chunksAABBsXZ1, fadeDistance1);
        // Passed by ref so Process can store a newly created SortedList back into the field.
        Process(ref sortedIDs1, ref positionChunks1, ref closestIDs1, ref scales1, ref fadeDistance1, ref multiplayer1, ref chunksMask1);
      }

      if (positionChunks2 != null) {
        SetMasks(ref chunksMask2, ref chunksAABBsXZ2, fadeDistance2);
        Process(ref sortedIDs2, ref positionChunks2, ref closestIDs2, ref scales2, ref fadeDistance2, ref multiplayer2, ref chunksMask2);
      }

      if (positionChunks3 != null) {
        SetMasks(ref chunksMask3, ref chunksAABBsXZ3, fadeDistance3);
        Process(ref sortedIDs3, ref positionChunks3, ref closestIDs3, ref scales3, ref fadeDistance3, ref multiplayer3, ref chunksMask3);
      }
    }

    void SetMasks(ref bool[] mask, ref Vector4[] virtualAABBsXZ, float fadeDistance) {
      // The margin comes from the first chunk's extent along world z, e.g. an extent of 10 gives
      // 15. Raising the local fadeDistance to at least this does not change the field that Process
      // uses later.
      float size = (virtualAABBsXZ[0].z - virtualAABBsXZ[0].x) * 1.5f;
      if (fadeDistance < size) fadeDistance = size;
      float tempDistance;
      for (int i = 0; i < virtualAABBsXZ.Length; i++) {
        mask[i] = false;

        // min x min z
        direction.z = virtualAABBsXZ[i].x;
        direction.x = virtualAABBsXZ[i].y;
        // The corner takes the camera's height, so distances and dot products are measured in the
        // horizontal plane only.
        direction.y = cameraPosition.y;
        direction = cameraPosition - direction;
        tempDistance = direction.magnitude;

        // A chunk whose first corner is farther than fadeDistance plus the margin stays unflagged,
        // and its other corners are not tested.
        if (tempDistance > fadeDistance + size) continue;

        // direction points from the corner to the camera, so a non-positive dot with
        // cameraDirection puts the corner ahead of or beside the camera. The chunk is flagged as
        // soon as one corner is both there and within fadeDistance.
        if (Vector3.Dot(direction, cameraDirection) <= 0 && direction.magnitude < fadeDistance) {
          mask[i] = true;
          continue;
        }

        // max x max z
        direction.z = virtualAABBsXZ[i].z;
        direction.x = virtualAABBsXZ[i].w;
        direction.y = cameraPosition.y;
        direction = cameraPosition - direction;

        if (Vector3.Dot(direction, cameraDirection) <= 0 && direction.magnitude < fadeDistance) {
          mask[i] = true;
          continue;
        }

        // max x min z
        direction.z = virtualAABBsXZ[i].z;
        direction.x = virtualAABBsXZ[i].y;
        direction.y = cameraPosition.y;
        direction = cameraPosition - direction;

        if (Vector3.Dot(direction, cameraDirection) <= 0 && direction.magnitude < fadeDistance) {
          mask[i] = true;
          continue;
        }

        // min x max z
        direction.z = virtualAABBsXZ[i].x;
        direction.x = virtualAABBsXZ[i].w;
        direction.y = cameraPosition.y;
        direction = cameraPosition - direction;

        if (Vector3.Dot(direction, cameraDirection) <= 0 && direction.magnitude < fadeDistance) {
          mask[i] = true;
          continue;
        }

        mask[i] = false;

      }

    }

    void Process(ref SortedList<float, PoolId> sortedIDs, ref List<Vector3>[] positionChunks, ref PoolId[] closestIDs, ref float[] scales, ref float fadeDistance, ref float multiplayer, ref bool[] mask) {
      
      // The list is kept between runs and only cleared.
      if (sortedIDs == null) sortedIDs = new SortedList<float, PoolId>();
      else sortedIDs.Clear();

      for (int chunkId = 0; chunkId < positionChunks.Length; chunkId++) {
        if (mask[chunkId] == false) continue;

        for (int positionId = 0; positionId < positionChunks[chunkId].Count; positionId++) {
          direction = cameraPosition - positionChunks[chunkId][positionId];
          // Only points strictly in front of the camera are kept: the dot must be below zero,
          // while the corner test also accepts zero.
          if (Vector3.Dot(direction, cameraDirection) < 0) {
            int i = 0;
            float key = direction.magnitude;
            // SortedList rejects equal keys, so a tied distance is raised by 0.001 at a time.
            // After 1000 tries the loop stops, and Add throws ArgumentException if the key is
            // still taken.
            while (sortedIDs.ContainsKey(key) && i < 1000) {
              key += 0.001f;
              i++; // i - protect from infinity cycle
            }
            sortedIDs.Add(key, new PoolId { chunkId = chunkId, positionId = positionId });
          }
        }
      }
  
      int count = sortedIDs.Count;
      // scales must be at least as long as closestIDs. Slots past the found points get nullPoolId
      // and a scale of 0.
      for (int i = 0; i < closestIDs.Length; i++) {

        if (i >= count){
          closestIDs[i] = nullPoolId; 
          scales[i] = 0;
          continue;
        }
        else closestIDs[i] = sortedIDs.Values[i];
        
        // Scale falls linearly with distance. With fadeDistance 20 and multiplayer 2, a point at 5
        // gives (1 - 0.25) * 2 = 1.5, which is clamped to 1, and a point at 15 gives 0.5. Points
        // beyond fadeDistance get 0.
        scales[i] = (1 - sortedIDs.Keys[i] / fadeDistance) * multiplayer;
        if (scales[i] > 1) scales[i] = 1; 
        else if (scales[i] < 0) scales[i] = 0;
      }

    }

  }

}
