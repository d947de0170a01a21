namespace Utility.Operations
{
    /// <summary>Direction of a queued action.</summary>
    public enum ReadWriteStatus
    {
        Read,
        Write
    }
}
