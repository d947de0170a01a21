// Stand-in: a simulated device network in place of the host's communication manager, its bus
// interface and the devices. Each node address and memory bank has 256 bytes, zeroed at the
// start; a write to the lock byte always lands, a write elsewhere only while the bank's lock
// byte is 0x55, and is ignored otherwise, as a locked device ignores it.
using System;
using System.Collections.Generic;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;

public class SimulatedDevice : ICommunicationManager
{
    private const int LockByte = 0x02;
    private const byte Unlocked = 0x55;

    private readonly Dictionary<(int, ushort), byte[]> banks = new Dictionary<(int, ushort), byte[]>();

    public void ReadMemoryBank(NetworkNode node, ushort bank, byte offset, byte length, Action<CommunicationMessage> handler)
    {
        byte[] data = new byte[length];
        Array.Copy(Bank(node, bank), offset, data, 0, length);
        handler(new CommunicationMessage(data));
    }

    public void WriteMemoryBank(NetworkNode node, ushort bank, byte offset, byte[] data)
    {
        byte[] memory = Bank(node, bank);
        if (offset == LockByte || memory[LockByte] == Unlocked)
        {
            Array.Copy(data, 0, memory, offset, data.Length);
        }
    }

    private byte[] Bank(NetworkNode node, ushort bank)
    {
        if (!banks.TryGetValue((node.Address, bank), out byte[] memory))
        {
            memory = new byte[256];
            banks.Add((node.Address, bank), memory);
        }
        return memory;
    }
}
