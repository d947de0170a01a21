/*
 * Tests the LED device configurator against a simulated device, using node address 7 and memory
 * bank 201. Put and Bank write and read raw bytes straight on the device, so the configurator's
 * Apply and Refresh methods can be checked against the actual memory layout. Values collects the
 * single row that each FeatureData table holds after a refresh. Further tests cover the view
 * model's change notifications and FeatureScript's action queue through a small subclass. xUnit
 * builds a new instance for each test, so every test starts with zeroed banks and a fresh
 * configurator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using FeatureDeviceInfo;
using FeatureDeviceInfo.DataModels;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility.Operations;
using Utility.Resources;
using Xunit;

public class DeviceInfoTests
{
    private readonly SimulatedDevice device = new SimulatedDevice();
    private readonly NetworkNode node = new NetworkNode(7);
    private readonly LedDeviceConfigurator configurator;

    public DeviceInfoTests()
    {
        configurator = new LedDeviceConfigurator(device);
    }

    [Fact]
    public void RefreshReadsEachFieldTrimmingNulsButKeepingOrderCodePadding()
    {
        // Setting offset 2 to 0x55 unlocks bank 201; while the bank is locked, the device ignores
        // the Put writes that follow.
        device.WriteMemoryBank(node, 201, 2, new byte[] { 0x55 });
        // The fields sit side by side: model at 3–18 and label at 19–34 (16 bytes each), order
        // code at 35–46 (12), reference bin code at 47–54 (8), colour code at 55–58 (4) and bin
        // code at 59–66 (8).
        Put(3, "LD-40W"); Put(19, "Hall 2"); Put(35, "4711"); Put(47, "R7"); Put(55, "CW"); Put(59, "B3X2");

        RefreshAll();

        // Five values lose their trailing NUL bytes, but the order code keeps its padding: "4711"
        // fills 4 of its 12 bytes, so 8 NULs remain.
        Assert.Equal(new[] { "LD-40W", "Hall 2", "4711\0\0\0\0\0\0\0\0", "R7", "CW", "B3X2" }, Values());
    }

    [Fact]
    public void ApplyPadsEachFieldSideBySideAndLocksTheBankAgain()
    {
        // The bank is not unlocked first, so for these writes to land, each Apply must unlock the
        // bank itself.
        ApplyAll("LD-40W", "Hall 2", "4711", "R7", "CW", "B3X2");

        // The lock byte (offset 2) is back to a locking value.
        string bank = Encoding.ASCII.GetString(Bank(0, 67));
        // Traced over the 67 bytes: three NULs (offset 2 is the lock byte, now back to 0), then
        // model and label NUL-padded to 16, the order code space-padded to 12, the reference bin
        // code to 8, the colour code to 4 and the bin code to 8.
        Assert.Equal("\0\0\0" + "LD-40W".PadRight(16, '\0') + "Hall 2".PadRight(16, '\0') + "4711        "
            + "R7\0\0\0\0\0\0" + "CW\0\0" + "B3X2\0\0\0\0", bank);
        RefreshAll();
        // Only NULs are trimmed on refresh, so the order code's eight trailing spaces survive.
        Assert.Equal(new[] { "LD-40W", "Hall 2", "4711        ", "R7", "CW", "B3X2" }, Values());

        // A value longer than its field is cut to it and leaves the next field as it was.
        configurator.ApplyDeviceLabel("Hall 2 north wing", node);
        RefreshAll();
        // The 17-character label is cut to its 16-byte field, and the order code at offset 35,
        // right after the label, is unchanged.
        Assert.Equal(new[] { "LD-40W", "Hall 2 north win", "4711        ", "R7", "CW", "B3X2" }, Values());
    }

    [Fact]
    public void ApplyOrderCodeRejectsNonDigitsAndTrimsBlanks()
    {
        // "47a1" contains a letter, and the exception's message is exactly
        // Strings.DescriptionText.
        ArgumentException e = Assert.Throws<ArgumentException>(() => configurator.ApplyOrderCode("47a1", node));
        Assert.Equal(Strings.DescriptionText, e.Message);
        // A rejected code writes nothing: all 12 order code bytes are still zero from the fresh
        // bank.
        Assert.All(Bank(35, 12), b => Assert.Equal(0, b));

        // The blanks on both sides are trimmed before padding, so " 4711 " is stored as "4711"
        // followed by eight spaces.
        configurator.ApplyOrderCode(" 4711 ", node);
        Assert.Equal("4711        ", Encoding.ASCII.GetString(Bank(35, 12)));
    }

    [Fact]
    public void UsedMemoryBanksNamesTheBankThatWritesTouch()
    {
        // The list is taken before any write, and it already names bank 201.
        List<ushort> banks = configurator.UsedMemoryBanks();
        configurator.ApplyDeviceModel("LD-40W", node);

        Assert.Equal(new List<ushort> { 201 }, banks);
        // ApplyDeviceModel called on its own still lands its six bytes at offset 3.
        Assert.Equal("LD-40W", Encoding.ASCII.GetString(Bank(3, 6)));
    }

    [Fact]
    public void ViewModelReportsOneValueChangeAndOneWholeCopy()
    {
        DeviceInfoViewModel source = new DeviceInfoViewModel("DeviceInfo", "Device Info");
        DeviceInfoViewModel copy = new DeviceInfoViewModel("DeviceInfo", "Device Info");
        List<bool> seen = new List<bool>();
        source.ViewModelChanged += (sender, wholeModel) => seen.Add(wholeModel);
        copy.ViewModelChanged += (sender, wholeModel) => seen.Add(wholeModel);

        source.DeviceModel = "LD-40W";
        Assert.Equal(new[] { false }, seen);

        source.DeviceLabel = "Hall 2"; source.OrderCode = "4711"; source.LedReferenceBinCode = "R7";
        source.LedColorCode = "CW"; source.LedBinCode = "B3X2";
        // Setting the other five values above added more false entries; clearing the list leaves
        // only what Copy raises.
        seen.Clear();
        copy.Copy(source);

        // The whole copy must report exactly one true and no per-value false, even though six
        // values change.
        Assert.Equal(new[] { true }, seen);
        Assert.Equal(new[] { "LD-40W", "Hall 2", "4711", "R7", "CW", "B3X2" },
            new[] { copy.DeviceModel, copy.DeviceLabel, copy.OrderCode, copy.LedReferenceBinCode, copy.LedColorCode, copy.LedBinCode });

        // After the copy the copy's own value changes are reported again.
        copy.DeviceModel = "LD-60W";
        Assert.Equal(new[] { true, false }, seen);
    }

    [Fact]
    public void QueuedActionsRunInOrderAndOneQueuedWhileAnotherRunsWaitsItsTurn()
    {
        QueueScript script = new QueueScript();
        List<string> order = new List<string>();

        // Trace: the inner Queue call finds the queue running, so it only enqueues and returns;
        // "first ends" is logged next, then the running loop picks up the queued action. The outer
        // call returns only once the queue is empty, so the second action is queued after all of
        // this.
        script.Queue(() =>
        {
            order.Add("first starts");
            script.Queue(() => order.Add("queued by first"));
            order.Add("first ends");
        });
        script.Queue(() => order.Add("second"));

        Assert.Equal(new[] { "first starts", "first ends", "queued by first", "second" }, order);
    }

    private sealed class QueueScript : FeatureScript
    {
        /// <summary>
        /// No communication manager is passed; queuing never uses it.
        /// </summary>
        public QueueScript() : base(null) { }

        public override List<ushort> UsedMemoryBanks() => new List<ushort>();

        public void Queue(Action action) => QueueAction(action, DeviceInfo.DeviceModel, ReadWriteStatus.Read, null);
    }

    private void Put(byte offset, string value)
    {
        device.WriteMemoryBank(node, 201, offset, Encoding.ASCII.GetBytes(value));
    }

    private byte[] Bank(byte offset, byte length)
    {
        // data stays null if the handler is never called; the simulated device calls it before
        // ReadMemoryBank returns.
        byte[] data = null;
        device.ReadMemoryBank(node, 201, offset, length, m => data = m.Data);
        return data;
    }

    private void ApplyAll(string model, string label, string orderCode, string refBin, string color, string bin)
    {
        configurator.ApplyDeviceModel(model, node);
        configurator.ApplyDeviceLabel(label, node);
        configurator.ApplyOrderCode(orderCode, node);
        configurator.ApplyLedRefBinCode(refBin, node);
        configurator.ApplyLedColorCode(color, node);
        configurator.ApplyLedBinCode(bin, node);
    }

    private void RefreshAll()
    {
        configurator.RefreshDeviceModel(node);
        configurator.RefreshDeviceLabel(node);
        configurator.RefreshOrderCode(node);
        configurator.RefreshLedRefBinCode(node);
        configurator.RefreshLedColorCode(node);
        configurator.RefreshLedBinCode(node);
    }

    private string[] Values()
    {
        string[] keys = { DeviceInfo.DeviceModel, DeviceInfo.DeviceLabel, DeviceInfo.OrderCode,
            DeviceInfo.LedReferenceBinCode, DeviceInfo.LedColorCode, DeviceInfo.LedBinCode };
        return Array.ConvertAll(keys, key =>
        {
            DataTable table = configurator.FeatureData[key];
            // Exactly one row is allowed, so each refresh must replace a table's value rather than
            // add to it.
            Assert.Equal(1, table.Rows.Count);
            return (string)table.Rows[0][0];
        });
    }
}
