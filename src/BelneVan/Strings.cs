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
        public const string SameAsInputFolder = "The same as input file";
        public const string ConvertedSubfolder = "Subfolder of the input file's folder * Converted";
        public const string ChooseManually = "Choose manually...";

        // whenFinishedComboBox: the when-finished action, in ApplyWhenFinishedAction's index order.
        public const string ShutDownComputer = "Shut down the computer";
        public const string SleepComputer = "Sleep";
        public const string HibernateComputer = "Hibernate";
        public const string LogOff = "Log off";
        public const string LockComputer = "Lock the computer";
        public const string RestartComputer = "Restart the computer";
        public const string ExitProgram = "Exit the program";
        public const string DoNothing = "Do nothing";
        public const string ShowOutputInFolder = "Show the output file in its folder";

        // outputFormatComboBox: the output format. The lower-cased text before "(" is the extension.
        public const string Mp3Format = "MP3(MPEG Layer 3)";
        public const string WavFormat = "WAV(Waveform Audio)";
        public const string FlacFormat = "FLAC(Free Lossless Audio Codec)";
        public const string OggFormat = "OGG(Ogg Vorbis)";
        public const string OpusFormat = "OPUS(Opus, saved as .ogg)";
        public const string M4aFormat = "M4A(MPEG-4 Audio)";
        public const string AacFormat = "AAC(Advanced Audio Coding)";
        public const string WmaFormat = "WMA(Windows Media Audio)";
        public const string Ac3Format = "AC3(Dolby Digital)";
        public const string AiffFormat = "AIFF(Audio Interchange File Format)";
        public const string Mp2Format = "MP2(MPEG Layer 2)";
        public const string AmrFormat = "AMR(Adaptive Multi-Rate)";
        public const string WvFormat = "WV(WavPack)";
    }
}
