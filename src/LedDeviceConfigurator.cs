/*
 * Reads and writes fixed-length ASCII text fields in one memory bank of a network node, one field
 * per device property. Each *NodeAction requests a field by calling ReadMemoryBank with the
 * matching Handle*Message method. That handler decodes the reply as ASCII, strips padding
 * characters and adds a row for the property. Each *ValueAction pads or cuts the new text to the
 * field's length and encodes it as ASCII. It then unlocks the bank, writes the field and locks the
 * bank again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommLayerInterface;
using NetworkLayout;

/// <summary>
/// Every override addresses the same bank, dn(9). Each property uses its own position value and
/// length, and a property's read and its write share the same pair.
/// </summary>
class LedDeviceConfigurator : DeviceInfoScript
{
    public LedDeviceConfigurator(CommLayer.ICommunicationManager commManager) : base(commManager)
    {
    }

    /// <summary>
    /// Returns a one-element list holding the bank that every read and write in this class
    /// addresses.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort> { (ushort)StatusCodeProvider.dn(9) };
    }

    protected override void DeviceModelNodeAction(NetworkNode node)
    {
        // The field text is not returned here. It arrives later as a CommunicationMessage in
        // HandleDeviceModelMessage, which is passed in as the handler.
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(4), (byte)StatusCodeProvider.dn(7), HandleDeviceModelMessage, node);
    }

    protected override void DeviceLabelNodeAction(NetworkNode node)
    {
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(10), (byte)StatusCodeProvider.dn(7), HandleDeviceLabelMessage, node);
    }

    protected override void OrderCodeNodeAction(NetworkNode node)
    {
        // Order code has its own length, dn(12), which is the same length OrderCodeValueAction
        // pads to.
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(11), (byte)StatusCodeProvider.dn(12), HandleOrderCodeMessage, node);
    }

    protected override void LedRefBinNodeAction(NetworkNode node)
    {
        // LedRefBin and LedBinCode both read length dn(14), but from different positions, dn(13)
        // and dn(16).
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(13), (byte)StatusCodeProvider.dn(14), HandleLedRefBinMessage, node);
    }

    protected override void LedColorCodeNodeAction(NetworkNode node)
    {
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(15), (byte)StatusCodeProvider.dn(5), HandleLedColorCodeMessage, node);
    }

    protected override void LedBinCodeNodeAction(NetworkNode node)
    {
        ReadMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(16), (byte)StatusCodeProvider.dn(14), HandleLedBinCodeMessage, node);
    }

    protected override void DeviceModelValueAction(string deviceModel, NetworkNode node)
    {
        // Padding to dn(7) makes the write exactly as long as the read in DeviceModelNodeAction. A
        // shorter new value therefore overwrites the whole field and leaves none of the old bytes
        // behind. For example, "AB" padded to 5 becomes "AB" followed by three padding characters.
        string inputStr = padToFieldLength(deviceModel, StatusCodeProvider.dn(7), (char)StatusCodeProvider.dn(1));
        // ASCII encoding gives one byte per character, so the array length equals the padded
        // length. Any character outside ASCII is written as '?'.
        byte[] deviceModelArray = Encoding.ASCII.GetBytes(inputStr);

        // The bank is unlocked before the write and locked again after it. Every value action
        // follows this same unlock, write, lock order.
        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(4), deviceModelArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

    }

    protected override void DeviceLabelValueAction(string deviceLabel, NetworkNode node)
    {
        string inputStr = padToFieldLength(deviceLabel, StatusCodeProvider.dn(7), (char)StatusCodeProvider.dn(1));
        byte[] deviceLabelArray = Encoding.ASCII.GetBytes(inputStr);

        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(10), deviceLabelArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);
    }

    protected override void OrderCodeValueAction(string orderCode, NetworkNode node)
    {
        // Order code pads with dn(17) rather than the dn(1) used by every other field.
        string inputStr = padToFieldLength(orderCode, StatusCodeProvider.dn(12), (char)StatusCodeProvider.dn(17));
        byte[] orderCodeArray = Encoding.ASCII.GetBytes(inputStr);

        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(11), orderCodeArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);
    }

    protected override void LedRefBinValueAction(string ledRefBinCode, NetworkNode node)
    {
        string inputStr = padToFieldLength(ledRefBinCode, StatusCodeProvider.dn(14), (char)StatusCodeProvider.dn(1));
        byte[] binCodeArray = Encoding.ASCII.GetBytes(inputStr);

        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(13), binCodeArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);
    }

    protected override void LedColorCodeValueAction(string ledColorCode, NetworkNode node)
    {
        string inputStr = padToFieldLength(ledColorCode, StatusCodeProvider.dn(5), (char)StatusCodeProvider.dn(1));
        byte[] colorCodeArray = Encoding.ASCII.GetBytes(inputStr);

        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(15), colorCodeArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);
    }

    protected override void LedBinCodeValueAction(string ledBinCode, NetworkNode node)
    {
        string inputStr = padToFieldLength(ledBinCode, StatusCodeProvider.dn(14), (char)StatusCodeProvider.dn(1));
        byte[] binCodeArray = Encoding.ASCII.GetBytes(inputStr);

        UnlockMemoryBank((ushort)StatusCodeProvider.dn(9), node);

        WriteMemoryBank((ushort)StatusCodeProvider.dn(9), (byte)StatusCodeProvider.dn(16), binCodeArray, node);

        LockMemoryBank((ushort)StatusCodeProvider.dn(9), node);
    }


    protected override void HandleDeviceModelMessage(CommunicationMessage message)
    {
        string dataStr = Encoding.ASCII.GetString(message.Data);
        // A new char array holds only '\0' characters, so Trim strips those from both ends. If the
        // array length is zero, Trim strips white space instead.
        dataStr = dataStr.Trim(new char[StatusCodeProvider.dn(0)]);
        AddDeviceModelRow(dataStr);
    }

    protected override void HandleDeviceLabelMessage(CommunicationMessage message)
    {
        string dataStr = Encoding.ASCII.GetString(message.Data);
        dataStr = dataStr.Trim(new char[StatusCodeProvider.dn(0)]);
        AddDeviceLabelRow(dataStr);
    }

    protected override void HandleOrderCodeMessage(CommunicationMessage message)
    {
        // Unlike the other handlers, this one does no Trim. The decoded text goes to
        // AddOrderCodeRow unchanged, including any padding it holds.
        string dataStr = Encoding.ASCII.GetString(message.Data);
        AddOrderCodeRow(dataStr);
    }

    protected override void HandleLedRefBinMessage(CommunicationMessage message)
    {
        string dataStr = Encoding.ASCII.GetString(message.Data);
        dataStr = dataStr.Trim(new char[StatusCodeProvider.dn(0)]);
        AddLedRefBinCodeRow(dataStr);
    }

    protected override void HandleLedColorCodeMessage(CommunicationMessage message)
    {
        string dataStr = Encoding.ASCII.GetString(message.Data);
        dataStr = dataStr.Trim(new char[StatusCodeProvider.dn(0)]);
        AddLedColorCodeRow(dataStr);
    }

    protected override void HandleLedBinCodeMessage(CommunicationMessage message)
    {
        string dataStr = Encoding.ASCII.GetString(message.Data);
        dataStr = dataStr.Trim(new char[StatusCodeProvider.dn(0)]);
        AddLedBinCodeRow(dataStr);
    }

    /// <summary>
    /// Pads the value on the right with paddingChar up to length characters. A longer value is
    /// cut to length, so the write stays inside its field. PadRight already reaches the full
    /// length, so the loop body runs at most once. A null input throws on Length.
    /// </summary>
    private string padToFieldLength(string inputStr, int length, char paddingChar)
    {
        string retVal = inputStr;

        // For example, "abc" with length 5 and '-' becomes "abc--". "abcdefg" with length 5 skips
        // the loop, and the Substring below cuts it to "abcde".
        while (retVal.Length < length)
        {
            retVal = retVal.PadRight(length, paddingChar);
        }

        // A negative length makes Substring throw. Zero returns an empty string.
        return retVal.Substring(0, length);
    }
}
