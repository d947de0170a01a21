namespace FeatureDeviceInfo.DataModels
{
    /// <summary>Keys of the device info values, naming each value's table and column.</summary>
    public static class DeviceInfo
    {
        public const string DeviceModel = "DeviceModel";
        public const string DeviceLabel = "DeviceLabel";
        public const string OrderCode = "OrderCode";
        public const string LedReferenceBinCode = "LedReferenceBinCode";
        public const string LedColorCode = "LedColorCode";
        public const string LedBinCode = "LedBinCode";
    }
}
