using System;

namespace FeatureGenerics.ViewModel
{
    /// <summary>Base of a feature's view model: its identity and its change notification.</summary>
    public abstract class FeatureViewModel
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>Raised when the model changes; the flag is true when the whole model was copied.</summary>
        public event EventHandler<bool> ViewModelChanged;

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }

        /// <summary>Takes the values of another model.</summary>
        public abstract void Copy(FeatureViewModel model);

        /// <summary>Raises <see cref="ViewModelChanged"/>.</summary>
        ///
        /// <param name="wholeModel">   True when the whole model changed, false for one value</param>
        protected void InvokeViewModelChanged(bool wholeModel)
        {
            ViewModelChanged?.Invoke(this, wholeModel);
        }
    }
}
