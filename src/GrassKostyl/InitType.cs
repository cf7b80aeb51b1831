namespace GrassKostyl
{
    /// <summary>
    /// The message in which GrassPools initialises itself.
    /// </summary>
    public enum InitType
    {
        awake, start, enable
    }
}
