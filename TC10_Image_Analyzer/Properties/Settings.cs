/*
 * Holds per-user window sizes and positions, the last folder and the recent-file text as typed
 * properties over the ApplicationSettingsBase settings store. Each property reads and writes the
 * base indexer under a key equal to its own name. Callers share the one instance exposed by
 * Default.
 */
namespace TC10_Image_Analyzer.Properties
{
    /// <summary>
    /// Per-user settings: window sizes and positions, the last folder and the recent files.
    /// Save writes them to the user's user.config.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that access to its properties is serialized
        /// across threads. The field initializer runs once, before the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// UserScopedSetting keeps a separate value for each Windows user. When nothing is stored,
        /// the default string is converted to the property type, so "1040, 808" becomes a Size 1040
        /// wide and 808 high.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1040, 808")]
        public global::System.Drawing.Size MainWindowSize
        {
            // The cast assumes the stored value is a Size. The key must match a defined setting
            // name, because the indexer throws for unknown names.
            get { return ((global::System.Drawing.Size)(this["MainWindowSize"])); }
            set { this["MainWindowSize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point Location
        {
            get { return ((global::System.Drawing.Point)(this["Location"])); }
            set { this["Location"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InitialDirectory
        {
            get { return ((string)(this["InitialDirectory"])); }
            set { this["InitialDirectory"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentFiles
        {
            // The getter returns the stored text unchanged, and splitting it into separate file
            // entries is left to the callers.
            get { return ((string)(this["RecentFiles"])); }
            set { this["RecentFiles"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("816, 808")]
        public global::System.Drawing.Size ImageAnalysisSize
        {
            get { return ((global::System.Drawing.Size)(this["ImageAnalysisSize"])); }
            set { this["ImageAnalysisSize"] = value; }
        }

        /// <summary>
        /// The analysis windows' locations use the same 100, 100 default point as the main window's
        /// Location.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point ImageAnalysisLocation
        {
            get { return ((global::System.Drawing.Point)(this["ImageAnalysisLocation"])); }
            set { this["ImageAnalysisLocation"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1006, 724")]
        public global::System.Drawing.Size HistogramAnalysisSize
        {
            get { return ((global::System.Drawing.Size)(this["HistogramAnalysisSize"])); }
            set { this["HistogramAnalysisSize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point HistogramAnalysisLocation
        {
            get { return ((global::System.Drawing.Point)(this["HistogramAnalysisLocation"])); }
            set { this["HistogramAnalysisLocation"] = value; }
        }
    }
}
