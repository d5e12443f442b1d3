namespace BelneVan
{
    /// <summary>
    /// The entries of the output-folder, when-finished and output-format lists. The names are the
    /// list's own; each value is what its position in the list does.
    /// </summary>
    internal static class Strings
    {
        // cmbOutputDir: the same folder as the input, a subfolder (named after "*") of the input's
        // folder, My Music (added by path), and a folder chosen in the folder dialog.
        public const string ApplicationFolder = "The same as input file";
        public const string CurrentDirTitle = "Subfolder of the input file's folder * Converted";
        public const string ChooseManuallyTitle = "Choose manually...";

        // profileComboBox: the when-finished action, in ApplyWhenFinishedAction's index order.
        public const string NoActionTitle = "Shut down the computer";
        public const string DisplayMessageTitle = "Sleep";
        public const string ShowInExplorerTitle = "Hibernate";
        public const string ShowInFinderTitle = "Log off";
        public const string ExitApplicationTitle = "Lock the computer";
        public const string PlayWhenDoneTitle = "Restart the computer";
        public const string ExecuteAudioPlayerTitle = "Exit the program";
        public const string OpenEmailClientTitle = "Do nothing";
        public const string ShutDown = "Show the output file in its folder";

        // bitrateComboBox: the output format. The lower-cased text before "(" is the extension.
        public const string DarkGalaxyTitle = "MP3(MPEG Layer 3)";
        public const string DarkBlueTitle = "WAV(Waveform Audio)";
        public const string DarkRedTitle = "FLAC(Free Lossless Audio Codec)";
        public const string DarkGreenTitle = "OGG(Ogg Vorbis)";
        public const string DarkGreyTitle = "OPUS(Opus, saved as .ogg)";
        public const string DarkOrangeTitle = "M4A(MPEG-4 Audio)";
        public const string GreenFoliageTitle = "AAC(Advanced Audio Coding)";
        public const string WhiteSkyTitle = "WMA(Windows Media Audio)";
        public const string PacificBlueTitle = "AC3(Dolby Digital)";
        public const string OrangeApricotTitle = "AIFF(Audio Interchange File Format)";
        public const string BlackPearlTitle = "MP2(MPEG Layer 2)";
        public const string SignalRGBTitle = "AMR(Adaptive Multi-Rate)";
        public const string Wine = "WV(WavPack)";
    }
}
