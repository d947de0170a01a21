namespace Utility.Resources
{
    /// <summary>Texts shown to the user.</summary>
    internal static class Strings
    {
        /// <summary>Message of a rejected order code.</summary>
        internal const string DescriptionText = "The order code must contain only digits.";
    }
}
