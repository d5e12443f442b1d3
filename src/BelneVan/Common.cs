namespace BelneVan
{
    /// <summary>
    /// The ffmpeg program that the cut dialog runs.
    /// </summary>
    public static class Common
    {
        public const string ffmpeg = "ffmpeg.exe";
    }
}
