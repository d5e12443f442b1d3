namespace BelneVan.Properties
{
    /// <summary>
    /// The program's plain strings. The column names are those of the profile file that
    /// LoadProfiles reads, so a saved profile loads back.
    /// </summary>
    internal static class Resources
    {
        public static string frmMain_ButtonAddFile_Click_MP3_files { get { return "Playlists|*.m3u;*.xspf;*.conf;*.txt|All files|*.*"; } }

        public static string frmMain_ButtonModifyProfile_Click_ProfileName { get { return "FormatName"; } }
        public static string frmMain_ButtonModifyProfile_Click_BitRate { get { return "BitRate"; } }
        public static string frmMain_ButtonModifyProfile_Click_SamplingRate { get { return "SamplingRate"; } }
        public static string frmMain_ButtonModifyProfile_Click_Mode { get { return "AudioChannels"; } }
        public static string frmMain_ButtonModifyProfile_Click_VolumeControl { get { return "VolumeControl"; } }
        public static string frmMain_ButtonModifyProfile_Click_Title { get { return "Title"; } }
        public static string frmMain_ButtonModifyProfile_Click_Timestamp { get { return "Timestamp"; } }
        public static string frmMain_ButtonModifyProfile_Click_Author { get { return "Author"; } }
        public static string frmMain_ButtonModifyProfile_Click_Copyright { get { return "Copyright"; } }
        public static string frmMain_ButtonModifyProfile_Click_Comment { get { return "Comment"; } }
        public static string frmMain_ButtonModifyProfile_Click_Album { get { return "Album"; } }
        public static string frmMain_ButtonModifyProfile_Click_Track { get { return "Track"; } }
        public static string frmMain_ButtonModifyProfile_Click_Date { get { return "Date"; } }
        public static string frmMain_ButtonModifyProfile_Click_Artist { get { return "Artist"; } }
        public static string frmMain_ButtonModifyProfile_Click_Genre { get { return "Genre"; } }
        public static string frmMain_cmfClone_Click_Keepthesamemetadata { get { return "KeepTheSameMetadata"; } }
        public static string frmMain_cmfClone_Click_ID3v2 { get { return "ID3v2"; } }
        public static string frmMain_cmfClone_Click_EncodeMode { get { return "EncodeMode"; } }
        public static string frmMain_cmfClone_Click_VBRQuality { get { return "VBRQuality"; } }
        public static string frmMain_cmfClone_Click_LeaveAlbumArtWithoutReEncodingstring { get { return "KeepAlbumArt"; } }
        public static string frmMain_cmfClone_Click_WriteID3v2_3Tagswithencoding { get { return "WriteID3v2_3Tags"; } }
        public static string frmMain_cmfClone_Click_Settings { get { return "Settings"; } }

        public static string frmMain_ButtonModifyProfile_Click_k { get { return "k"; } }
        public static string frmMain_ButtonModifyProfile_Click_Bit_Rate_text_invalid { get { return "The bit rate must be a whole number, optionally followed by k (for example 192k)."; } }
        public static string frmMain_ButtonModifyProfile_Click_Sampling_Rate_text_invalid { get { return "The sampling rate must be a whole number (for example 44100)."; } }
        public static string frmMain_ButtonModifyProfile_Click_Volume_Control_text_invalid { get { return "The volume must be a whole number, optionally followed by % (for example 100%)."; } }

        public static string frmMain_cmdProfileSave_Click_FLVConvertRulexml { get { return "FFMpegProfile.xml"; } }
        public static string frmMain_cmdProfileSave_Click_Override_profile_ { get { return "Do you want to overwrite the selected profile?"; } }
        public static string frmMain_cmdProfileSave_Click_Profile_Name_text_empty { get { return "The profile name is empty."; } }
        public static string frmMain_cmdProfileSave_Click_Question { get { return "Question"; } }

        public static string frmMain_proGrid_PropertyValueChanged_BitRate { get { return "Bit Rate"; } }
        public static string frmMain_proGrid_PropertyValueChanged_SamplingRate { get { return "Sampling Rate"; } }
        public static string frmMain_proGrid_PropertyValueChanged_VolumeGain { get { return "Volume Control"; } }
    }
}
