namespace GrassKostyl
{
    /// <summary>
    /// One grass position: its chunk and its index in that chunk; -1 for both means none.
    /// </summary>
    public struct PoolId
    {
        public int chunkId, positionId;
    }
}
