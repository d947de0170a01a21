using System;
using System.Data;
using System.Linq;
using Utility.Operations;
using Utility.Resources;

using CommLayerInterface;

using NetworkLayout;

using FeatureGenerics.ViewModel;

using FeatureDeviceInfo;
using FeatureDeviceInfo.DataModels;

using FeatureGenerics.Scripts;

using CommLayer;

/// <summary>Script to read and write the device info.</summary>
abstract class DeviceInfoScript : FeatureScript
{
    #region Constructors

    /// <summary>Constructs a <see cref="DeviceInfoScript"/> instance.</summary>
    ///
    /// <param name="commManager">          Communication manager to route actions</param>
    protected DeviceInfoScript(ICommunicationManager commManager)
        : base(commManager)
    {
        // Each value gets its own one-column string table, registered in FeatureData under the
        // same key that names the table and its column, so the Add*Row helpers and the queued
        // actions can look it up by that key alone.
        DataTable deviceModelTable = new DataTable(DeviceInfo.DeviceModel);
        deviceModelTable.Columns.Add(DeviceInfo.DeviceModel, typeof(string));
        // FeatureData.Add is called once per key here; a second table under an already used key is
        // not added anywhere else in this class.
        FeatureData.Add(DeviceInfo.DeviceModel, deviceModelTable);

        DataTable deviceLabelTable = new DataTable(DeviceInfo.DeviceLabel);
        deviceLabelTable.Columns.Add(DeviceInfo.DeviceLabel, typeof(string));
        FeatureData.Add(DeviceInfo.DeviceLabel, deviceLabelTable);

        DataTable orderCodeTable = new DataTable(DeviceInfo.OrderCode);
        orderCodeTable.Columns.Add(DeviceInfo.OrderCode, typeof(string));
        FeatureData.Add(DeviceInfo.OrderCode, orderCodeTable);

        DataTable ledReferenceBinCodeTable = new DataTable(DeviceInfo.LedReferenceBinCode);
        ledReferenceBinCodeTable.Columns.Add(DeviceInfo.LedReferenceBinCode, typeof(string));
        FeatureData.Add(DeviceInfo.LedReferenceBinCode, ledReferenceBinCodeTable);

        DataTable ledColorCodeTable = new DataTable(DeviceInfo.LedColorCode);
        ledColorCodeTable.Columns.Add(DeviceInfo.LedColorCode, typeof(string));
        FeatureData.Add(DeviceInfo.LedColorCode, ledColorCodeTable);

        DataTable ledBinCodeTable = new DataTable(DeviceInfo.LedBinCode);
        ledBinCodeTable.Columns.Add(DeviceInfo.LedBinCode, typeof(string));
        FeatureData.Add(DeviceInfo.LedBinCode, ledBinCodeTable);
    }

    #endregion

    #region Methods
    /// <summary>Queries the device Model.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshDeviceModel(NetworkNode node)
    {
        // The old value is cleared before the read is queued, so until the reply arrives the table
        // is empty rather than showing a stale model from an earlier query.
        FeatureData[DeviceInfo.DeviceModel].Clear();
        // The lambda captures node and runs later when the queue reaches it; DeviceModel and Read
        // tag the queued action so it can be matched to this table and direction.
        QueueAction(()=>DeviceModelNodeAction(node), DeviceInfo.DeviceModel, ReadWriteStatus.Read, node);
    }

    /// <summary>Queries the device label.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshDeviceLabel(NetworkNode node)
    {
        FeatureData[DeviceInfo.DeviceLabel].Clear();
        QueueAction(()=>DeviceLabelNodeAction(node), DeviceInfo.DeviceLabel, ReadWriteStatus.Read, node);
    }

    /// <summary>Queries the order code number.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshOrderCode(NetworkNode node)
    {
        FeatureData[DeviceInfo.OrderCode].Clear();
        QueueAction(()=>OrderCodeNodeAction(node), DeviceInfo.OrderCode, ReadWriteStatus.Read, node);
    }

    /// <summary>Queries the device led reference bin code.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshLedRefBinCode(NetworkNode node)
    {
        FeatureData[DeviceInfo.LedReferenceBinCode].Clear();
        QueueAction(()=>LedRefBinNodeAction(node), DeviceInfo.LedReferenceBinCode, ReadWriteStatus.Read, node);
    }

    /// <summary>Queries the led color code.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshLedColorCode(NetworkNode node)
    {
        FeatureData[DeviceInfo.LedColorCode].Clear();
        QueueAction(()=>LedColorCodeNodeAction(node), DeviceInfo.LedColorCode, ReadWriteStatus.Read, node);
    }

    /// <summary>Queries the led bin code.</summary>
    ///
    /// <param name="node">     Target node</param>
    internal void RefreshLedBinCode(NetworkNode node)
    {
        FeatureData[DeviceInfo.LedBinCode].Clear();
        QueueAction(()=>LedBinCodeNodeAction(node), DeviceInfo.LedBinCode, ReadWriteStatus.Read, node);
    }

    /// <summary>Sets the device Model.</summary>
    ///
    /// <param name="deviceModel">  New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyDeviceModel(string deviceModel, NetworkNode node)
    {
        // The table is cleared before the write is queued, so the last read value is not shown as
        // if it were the new one while the write is pending.
        FeatureData[DeviceInfo.DeviceModel].Clear();
        QueueAction(()=>DeviceModelValueAction(deviceModel, node), DeviceInfo.DeviceModel, ReadWriteStatus.Write, node);
    }

    /// <summary>Sets the device label.</summary>
    ///
    /// <param name="deviceLabel">  New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyDeviceLabel(string deviceLabel, NetworkNode node)
    {
        FeatureData[DeviceInfo.DeviceLabel].Clear();
        QueueAction(()=>DeviceLabelValueAction(deviceLabel, node), DeviceInfo.DeviceLabel, ReadWriteStatus.Write, node);
    }

    /// <summary>Sets the order code number.</summary>
    ///
    /// <exception cref="ArgumentException">Thrown when the order code is not made of digits.</exception>
    ///
    /// <param name="orderCode">    New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyOrderCode(string orderCode, NetworkNode node)
    {
        // Unlike the other setters, the order code is checked before anything is queued, so an
        // invalid value never reaches the device.
        // The table is cleared before validation, so a rejected order code still leaves the table
        // empty.
        FeatureData[DeviceInfo.OrderCode].Clear();
        // Surrounding whitespace is dropped, so " 1234 " is accepted and sent as "1234"; a null
        // orderCode fails here before any check.
        string orderCodeNumber = orderCode.Trim();
        // All returns true for an empty sequence, so an empty or all-blank code passes this check
        // and is queued as an empty string; char.IsDigit also accepts Unicode decimal digits, not
        // only 0 to 9.
        if (!orderCodeNumber.All(char.IsDigit))
        {
            // An ArgumentException reaches the caller synchronously, and no action is queued for
            // this node.
            throw new ArgumentException(string.Format(Strings.DescriptionText));
        }
        // The trimmed value is captured, not the raw argument, so the device receives the same
        // string that was validated.
        QueueAction(()=>OrderCodeValueAction(orderCodeNumber, node), DeviceInfo.OrderCode, ReadWriteStatus.Write, node);
    }

    /// <summary>Sets the led reference bin code.</summary>
    ///
    /// <param name="ledBinCode">   New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyLedRefBinCode(string ledBinCode, NetworkNode node)
    {
        FeatureData[DeviceInfo.LedReferenceBinCode].Clear();
        QueueAction(()=>LedRefBinValueAction(ledBinCode, node), DeviceInfo.LedReferenceBinCode, ReadWriteStatus.Write, node);
    }

    /// <summary>Sets the led color code.</summary>
    ///
    /// <param name="ledColorCode"> New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyLedColorCode(string ledColorCode, NetworkNode node)
    {
        FeatureData[DeviceInfo.LedColorCode].Clear();
        QueueAction(()=>LedColorCodeValueAction(ledColorCode, node), DeviceInfo.LedColorCode, ReadWriteStatus.Write, node);
    }

    /// <summary>Sets the led bin code.</summary>
    ///
    /// <param name="ledBinCode">   New value</param>
    /// <param name="node">         Target node</param>
    internal void ApplyLedBinCode(string ledBinCode, NetworkNode node)
    {
        FeatureData[DeviceInfo.LedBinCode].Clear();
        QueueAction(()=>LedBinCodeValueAction(ledBinCode, node), DeviceInfo.LedBinCode, ReadWriteStatus.Write, node);
    }

    /// <summary>
    /// Read actions run from the queue, one per value kind; each takes only the target node.
    /// </summary>
    protected abstract void DeviceModelNodeAction(NetworkNode node);
    protected abstract void DeviceLabelNodeAction(NetworkNode node);
    protected abstract void OrderCodeNodeAction(NetworkNode node);
    protected abstract void LedRefBinNodeAction(NetworkNode node);
    protected abstract void LedColorCodeNodeAction(NetworkNode node);
    protected abstract void LedBinCodeNodeAction(NetworkNode node);

    /// <summary>
    /// Write actions receive the value to set; for the order code it is already trimmed and
    /// digit-checked.
    /// </summary>
    protected abstract void DeviceModelValueAction(string deviceModel, NetworkNode node);
    protected abstract void DeviceLabelValueAction(string deviceLabel, NetworkNode node);
    protected abstract void OrderCodeValueAction(string orderCode, NetworkNode node);
    protected abstract void LedRefBinValueAction(string ledRefBinCode, NetworkNode node);
    protected abstract void LedColorCodeValueAction(string ledColorCode, NetworkNode node);
    protected abstract void LedBinCodeValueAction(string ledBinCode, NetworkNode node);

    /// <summary>
    /// Message handlers process replies from the device; subclasses are expected to fill the tables
    /// through the Add*Row helpers below.
    /// </summary>
    protected abstract void HandleDeviceModelMessage(CommunicationMessage message);
    protected abstract void HandleDeviceLabelMessage(CommunicationMessage message);
    protected abstract void HandleOrderCodeMessage(CommunicationMessage message);
    protected abstract void HandleLedRefBinMessage(CommunicationMessage message);
    protected abstract void HandleLedColorCodeMessage(CommunicationMessage message);
    protected abstract void HandleLedBinCodeMessage(CommunicationMessage message);

    /// <summary>Adds deviceModel to DataTable.</summary>
    ///
    /// <param name="deviceModel">  Value to add</param>
    protected void AddDeviceModelRow(string deviceModel)
    {
        // Each call appends one row, so a reply after a Refresh or Apply clear leaves exactly one
        // row, and a second reply without a clear leaves two.
        FeatureData[DeviceInfo.DeviceModel].Rows.Add(deviceModel);
    }

    /// <summary>Adds deviceLabel to DataTable.</summary>
    ///
    /// <param name="deviceLabel">  Value to add</param>
    protected void AddDeviceLabelRow(string deviceLabel)
    {
        FeatureData[DeviceInfo.DeviceLabel].Rows.Add(deviceLabel);
    }

    /// <summary>Adds orderCode to DataTable.</summary>
    ///
    /// <param name="orderCode">    Value to add</param>
    protected void AddOrderCodeRow(string orderCode)
    {
        FeatureData[DeviceInfo.OrderCode].Rows.Add(orderCode);
    }

    /// <summary>Adds ledReferenceBinCode to DataTable.</summary>
    ///
    /// <param name="ledReferenceBinCode">   Value to add</param>
    protected void AddLedRefBinCodeRow(string ledReferenceBinCode)
    {
        FeatureData[DeviceInfo.LedReferenceBinCode].Rows.Add(ledReferenceBinCode);
    }

    /// <summary>Adds ledColorCode to DataTable.</summary>
    ///
    /// <param name="ledColorCode">  Value to add</param>
    protected void AddLedColorCodeRow(string ledColorCode)
    {
        FeatureData[DeviceInfo.LedColorCode].Rows.Add(ledColorCode);
    }

    /// <summary>Adds ledBinCode to DataTable.</summary>
    ///
    /// <param name="ledBinCode">  Value to add</param>
    protected void AddLedBinCodeRow(string ledBinCode)
    {
        FeatureData[DeviceInfo.LedBinCode].Rows.Add(ledBinCode);
    }

    #endregion
}
