namespace BelneVan
{
    /// <summary>
    /// What ReadMediaInfo takes from the analysis text, and the report it builds.
    /// </summary>
    public class MediaInfo
    {
        public string VideoFormat = "";
        public string AudioFormat = "";
        public decimal Bitrate = 0;
        public decimal SamplingRate = 0;
        public string Channels = "";
        public string Text = "";
    }

    public enum ConversionState { None, Ready, Started, Stopped }

    public enum PriorityLevel { RealTime2, High2, AboveNormal2, Normal2, BelowNormal2, Idle2 }

    /// <summary>
    /// The ffmpeg program that the cut dialog runs.
    /// </summary>
    public static class Common
    {
        public const string ffmpeg = "ffmpeg.exe";
    }
}
