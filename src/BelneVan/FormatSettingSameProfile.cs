/*
 * Holds the metadata options of a "same profile" format setting as string properties, and uses
 * component-model attributes to describe how a property grid shows them. Every property sits in
 * the "Metadata" category with a display name and an empty description. The yes/no options take
 * their value conversion from YesNoModeConverter, and the rest are free text. Each value stays
 * null until it is set.
 */
using System.ComponentModel;

namespace BelneVan
{
    [DefaultProperty("Name")]
    public class FormatSettingSameProfile
    {
        public FormatSettingSameProfile()
        {
        }

        /// <summary>
        /// Backing field, null until set, like every field in this class.
        /// </summary>
        string _KeepTheSameMetadata;

        /// <summary>
        /// YesNoModeConverter supplies this value's conversion in the grid, while the value itself
        /// is still stored as a string.
        /// </summary>
        [TypeConverterAttribute(typeof(YesNoModeConverter))]
        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Keep the same Metadata")]
        public string KeepTheSameMetadata
        {
            get { return _KeepTheSameMetadata; }
            set { _KeepTheSameMetadata = value; }
        }


        /// <summary>
        /// Flag for writing ID3v2.3 tags. It is stored as a string, like the other flags.
        /// </summary>
        string _WriteID3v2_3Tags;

        /// <summary>
        /// The display name ties this option to ID3v2.3 tags for Windows, and it is separate from
        /// the ID3v2 flag at the end of the class.
        /// </summary>
        [TypeConverterAttribute(typeof(YesNoModeConverter))]
        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Write ID3v2.3 Tags (for Windows)")]
        public string WriteID3v2_3Tags
        {
            get { return _WriteID3v2_3Tags; }
            set { _WriteID3v2_3Tags = value; }
        }

        string _KeepAlbumArt;

        [TypeConverterAttribute(typeof(YesNoModeConverter))]
        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Keep Album Art")]
        public string KeepAlbumArt
        {
            get { return _KeepAlbumArt; }
            set { _KeepAlbumArt = value; }
        }

        /// <summary>
        /// From here to Timestamp, the values are plain text and have no converter.
        /// </summary>
        string _Title;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        string _Artist;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Artist")]
        public string Artist
        {
            get { return _Artist; }
            set { _Artist = value; }
        }

        string _Genre;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Genre")]
        public string Genre
        {
            get { return _Genre; }
            set { _Genre = value; }
        }

        string _Album;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Album")]
        public string Album
        {
            get { return _Album; }
            set { _Album = value; }
        }

        string _Track;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Track")]
        public string Track
        {
            get { return _Track; }
            set { _Track = value; }
        }

        /// <summary>
        /// Date is kept as text; no date parsing or check happens here.
        /// </summary>
        string _Date;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Date")]
        public string Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        string _Author;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Author")]
        public string Author
        {
            get { return _Author; }
            set { _Author = value; }
        }

        string _Copyright;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Copyright")]
        public string Copyright
        {
            get { return _Copyright; }
            set { _Copyright = value; }
        }

        string _Comment;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Comment")]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        /// <summary>
        /// Timestamp is also plain text and has no format rule in this class.
        /// </summary>
        string _Timestamp;

        [Category("Metadata"), DescriptionAttribute(""), DisplayName("Timestamp")]
        public string Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; }
        }

        string _ID3v2;

        /// <summary>
        /// This is the last of the four properties that use YesNoModeConverter, with
        /// KeepTheSameMetadata, WriteID3v2_3Tags and KeepAlbumArt.
        /// </summary>
        [TypeConverterAttribute(typeof(YesNoModeConverter))]
        [Category("Metadata"), DescriptionAttribute(""), DisplayName("ID3v2")]
        public string ID3v2
        {
            get { return _ID3v2; }
            set { _ID3v2 = value; }
        }

    }
}
