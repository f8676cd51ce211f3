namespace RecipeScrollFix
{
    /// <summary>
    /// Compatibility stub for the Configuration Manager mod.
    /// Decorates config entries with metadata (ordering and a display name) so the Configuration
    /// Manager UI shows them in that order with readable names. The plugin works fine without
    /// Configuration Manager installed - the attributes are then simply ignored.
    /// </summary>
    internal sealed class ConfigurationManagerAttributes
    {
        /// <summary>
        /// Null fields keep Configuration Manager's defaults; the field names must stay as they
        /// are.
        /// </summary>
        public int? Order;
        public bool? IsAdvanced;
        public string DispName;
    }
}
