/*
 * A sealed view model that subscribes to its events when built, and on Copy detaches them, copies
 * the base state, reattaches them and then raises a change notification.
 */
using FeatureGenerics.ViewModel;
using FeatureDeviceInfo.DataModels;
using NetworkLayout;
using Utility.Operations;
using Utility.Resources;

namespace FeatureDeviceInfo
{
    /// <summary>The implementation of Device Model View Model of the Device Info Feature</summary>
    public sealed class DeviceInfoViewModel : DeviceInfoViewModelData
    {
        public DeviceInfoViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            // Detach, copy, then reattach: this order keeps the handlers off while base.Copy runs.
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            InvokeViewModelChanged(true);
        }
    }
}
