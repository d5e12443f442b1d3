namespace BelneVan.Properties
{
    /// <summary>
    /// The user's settings with their defaults, kept across runs by the settings provider.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes a value that was never assigned as empty, so every value
        /// is assigned before it is saved.
        /// </summary>
        public override void Save()
        {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Maximized
        {
            get { return ((bool)(this["Maximized"])); }
            set { this["Maximized"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Width
        {
            get { return ((int)(this["Width"])); }
            set { this["Width"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Height
        {
            get { return ((int)(this["Height"])); }
            set { this["Height"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Left
        {
            get { return ((int)(this["Left"])); }
            set { this["Left"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Top
        {
            get { return ((int)(this["Top"])); }
            set { this["Top"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OutputFolder
        {
            get { return ((int)(this["OutputFolder"])); }
            set { this["OutputFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int WhenFinished
        {
            get { return ((int)(this["WhenFinished"])); }
            set { this["WhenFinished"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ThreadPriorityLevelIndex
        {
            get { return ((int)(this["ThreadPriorityLevelIndex"])); }
            set { this["ThreadPriorityLevelIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NormaizeAudioFiles
        {
            get { return ((bool)(this["NormaizeAudioFiles"])); }
            set { this["NormaizeAudioFiles"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FadeInFadeOut
        {
            get { return ((bool)(this["FadeInFadeOut"])); }
            set { this["FadeInFadeOut"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FadeIn
        {
            get { return ((bool)(this["FadeIn"])); }
            set { this["FadeIn"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FadeOut
        {
            get { return ((bool)(this["FadeOut"])); }
            set { this["FadeOut"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public decimal FadeInSecs
        {
            get { return ((decimal)(this["FadeInSecs"])); }
            set { this["FadeInSecs"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public decimal FadeOutSecs
        {
            get { return ((decimal)(this["FadeOutSecs"])); }
            set { this["FadeOutSecs"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string Language
        {
            get { return ((string)(this["Language"])); }
            set { this["Language"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OverwriteExistingOutputFiles
        {
            get { return ((bool)(this["OverwriteExistingOutputFiles"])); }
            set { this["OverwriteExistingOutputFiles"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MsgDownloadAudioConverter4dots
        {
            get { return ((bool)(this["MsgDownloadAudioConverter4dots"])); }
            set { this["MsgDownloadAudioConverter4dots"] = value; }
        }

        /// <summary>
        /// Where the update check asks for the newest version: the update server on this machine.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8765/version.txt")]
        public string UpdateCheckUrl
        {
            get { return ((string)(this["UpdateCheckUrl"])); }
            set { this["UpdateCheckUrl"] = value; }
        }
    }
}
