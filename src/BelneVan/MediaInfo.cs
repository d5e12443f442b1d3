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
}
