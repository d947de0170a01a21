// Does the host's part: applies six device info values to a simulated device, reads them back,
// and carries them through the feature's view model.
using System;
using System.Data;
using FeatureDeviceInfo;
using FeatureDeviceInfo.DataModels;
using NetworkLayout;

static class Program
{
    static int Main(string[] args)
    {
        // Exactly six values are needed; any other count prints the usage to standard error and
        // returns 1 before the device is touched.
        if (args.Length != 6)
        {
            Console.Error.WriteLine("usage: <model> <label> <order code> <LED reference bin code> <LED colour code> <LED bin code>");
            return 1;
        }
        // The simulated device keeps its banks per node address, so every call here using this
        // node reaches the same memory.
        NetworkNode node = new NetworkNode(1);
        LedDeviceConfigurator configurator = new LedDeviceConfigurator(new SimulatedDevice());
        // The bank list does not depend on any write having happened, so it can be printed first.
        Console.WriteLine("Used memory banks: " + string.Join(", ", configurator.UsedMemoryBanks()));

        configurator.ApplyDeviceModel(args[0], node);
        configurator.ApplyDeviceLabel(args[1], node);
        // A rejected order code throws ArgumentException; catching it lets the three LED values
        // after it still be applied.
        try
        {
            configurator.ApplyOrderCode(args[2], node);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("Order code rejected: " + e.Message);
        }
        configurator.ApplyLedRefBinCode(args[3], node);
        configurator.ApplyLedColorCode(args[4], node);
        configurator.ApplyLedBinCode(args[5], node);

        // Each Refresh reads one value back from the device into its FeatureData table, so it has
        // to follow the applies to show what landed.
        configurator.RefreshDeviceModel(node);
        configurator.RefreshDeviceLabel(node);
        configurator.RefreshOrderCode(node);
        configurator.RefreshLedRefBinCode(node);
        configurator.RefreshLedColorCode(node);
        configurator.RefreshLedBinCode(node);
        foreach (DataTable table in configurator.FeatureData.Values)
        {
            foreach (DataRow row in table.Rows)
            {
                // Column 0 of a table's row holds the value read back for that table's key.
                Console.WriteLine($"{table.TableName}: \"{row[0]}\"");
            }
        }

        // Throws if a key has no table or its table has no row; the six refreshes above fill all
        // of them.
        string Read(string key) => (string)configurator.FeatureData[key].Rows[0][0];
        DeviceInfoViewModel model = new DeviceInfoViewModel("DeviceInfo", "Device Info");
        DeviceInfoViewModel copy = new DeviceInfoViewModel("DeviceInfo", "Device Info");
        // Each single-value assignment to model below reports false; copy reports through Copy at
        // the end.
        model.ViewModelChanged += (sender, wholeModel) => Console.WriteLine($"model ViewModelChanged({wholeModel})");
        copy.ViewModelChanged += (sender, wholeModel) => Console.WriteLine($"copy ViewModelChanged({wholeModel})");
        model.DeviceModel = Read(DeviceInfo.DeviceModel);
        model.DeviceLabel = Read(DeviceInfo.DeviceLabel);
        model.OrderCode = Read(DeviceInfo.OrderCode);
        model.LedReferenceBinCode = Read(DeviceInfo.LedReferenceBinCode);
        model.LedColorCode = Read(DeviceInfo.LedColorCode);
        model.LedBinCode = Read(DeviceInfo.LedBinCode);
        copy.Copy(model);
        // The order code is read back with its padding kept, so the quotes show where it ends.
        Console.WriteLine($"copy: {copy.DeviceModel} | {copy.DeviceLabel} | \"{copy.OrderCode}\" | {copy.LedReferenceBinCode} | {copy.LedColorCode} | {copy.LedBinCode}");
        return 0;
    }
}
