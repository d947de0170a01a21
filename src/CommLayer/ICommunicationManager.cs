using System;
using CommLayerInterface;
using NetworkLayout;

namespace CommLayer
{
    /// <summary>Routes memory bank reads and writes to the devices on the network.</summary>
    public interface ICommunicationManager
    {
        /// <summary>Reads length bytes from offset of a memory bank of node and hands the reply to handler.</summary>
        void ReadMemoryBank(NetworkNode node, ushort bank, byte offset, byte length, Action<CommunicationMessage> handler);

        /// <summary>Writes data from offset into a memory bank of node.</summary>
        void WriteMemoryBank(NetworkNode node, ushort bank, byte offset, byte[] data);
    }
}
