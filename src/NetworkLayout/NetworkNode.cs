namespace NetworkLayout
{
    /// <summary>A device on the network.</summary>
    public class NetworkNode
    {
        public NetworkNode(int address)
        {
            Address = address;
        }

        /// <summary>The address the communication manager reaches the device by.</summary>
        public int Address { get; }
    }
}
