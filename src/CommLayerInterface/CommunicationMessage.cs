namespace CommLayerInterface
{
    /// <summary>A reply from a device.</summary>
    public class CommunicationMessage
    {
        public CommunicationMessage(byte[] data)
        {
            Data = data;
        }

        /// <summary>The bytes the device answered with.</summary>
        public byte[] Data { get; }
    }
}
