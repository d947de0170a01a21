/*
 * Holds six device info strings for a feature view model and reports their changes. Each setter
 * stores its value through SetValue, which raises PropertyChanged with the property's name. Once
 * SubscribeEvents has run, OnPropertyChanged turns every PropertyChanged into ViewModelChanged
 * with false, meaning one value changed. Copy takes all six values from another instance through
 * the same setters, so while subscribed it raises one notification per value. Subclasses decide
 * when to subscribe and unsubscribe.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FeatureGenerics.ViewModel;

namespace FeatureDeviceInfo
{
    /// <summary>The values of the Device Info Feature's view model.</summary>
    public abstract class DeviceInfoViewModelData : FeatureViewModel, INotifyPropertyChanged
    {
        private string deviceModel;
        private string deviceLabel;
        private string orderCode;
        private string ledReferenceBinCode;
        private string ledColorCode;
        private string ledBinCode;

        /// <summary>
        /// Unlike the FeatureViewModel constructor, this one gives featureVersion and
        /// featureIdExtension no defaults, so a subclass must pass both.
        /// </summary>
        protected DeviceInfoViewModelData(string featureId, string readableName, int featureVersion, int? featureIdExtension)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DeviceModel { get => deviceModel; set => SetValue(ref deviceModel, value); }
        public string DeviceLabel { get => deviceLabel; set => SetValue(ref deviceLabel, value); }
        public string OrderCode { get => orderCode; set => SetValue(ref orderCode, value); }
        public string LedReferenceBinCode { get => ledReferenceBinCode; set => SetValue(ref ledReferenceBinCode, value); }
        public string LedColorCode { get => ledColorCode; set => SetValue(ref ledColorCode, value); }
        public string LedBinCode { get => ledBinCode; set => SetValue(ref ledBinCode, value); }

        /// <summary>Takes the six values of another <see cref="DeviceInfoViewModelData"/>.</summary>
        public override void Copy(FeatureViewModel model)
        {
            // A model of another type throws InvalidCastException here; a null model throws
            // NullReferenceException on the first read below.
            DeviceInfoViewModelData data = (DeviceInfoViewModelData)model;
            DeviceModel = data.DeviceModel;
            DeviceLabel = data.DeviceLabel;
            OrderCode = data.OrderCode;
            LedReferenceBinCode = data.LedReferenceBinCode;
            LedColorCode = data.LedColorCode;
            LedBinCode = data.LedBinCode;
        }

        /// <summary>Turns each value change into a view model change.</summary>
        protected void SubscribeEvents()
        {
            // Calling this twice doubles every ViewModelChanged, because delegates combine with
            // duplicates; each UnsubscribeEvents call removes only one of them.
            PropertyChanged += OnPropertyChanged;
        }

        protected void UnsubscribeEvents()
        {
            PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// No equality check: assigning the same string still raises PropertyChanged.
        /// CallerMemberName fills in the calling property's name, for example "OrderCode".
        /// </summary>
        private void SetValue(ref string field, string value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
