using System.ComponentModel;

namespace BelneVan
{
    /// <summary>
    /// A conversion profile as shown in the property grid: the audio settings here, the metadata
    /// settings from FormatSettingSameProfile. The display names of bit rate, sampling rate and
    /// volume are the labels that OnFormatPropertyChanged checks.
    /// </summary>
    [DefaultProperty("BitRate")]
    public class FormatSetting : FormatSettingSameProfile
    {
        string _AudioChannels;

        [Category("Audio"), DescriptionAttribute("Stereo or Mono"), DisplayName("Audio Channels")]
        public string AudioChannels
        {
            get { return _AudioChannels; }
            set { _AudioChannels = value; }
        }

        string _BitRate;

        [Category("Audio"), DescriptionAttribute("For example 192k"), DisplayName("Bit Rate")]
        public string BitRate
        {
            get { return _BitRate; }
            set { _BitRate = value; }
        }

        string _SamplingRate;

        [Category("Audio"), DescriptionAttribute("For example 44100"), DisplayName("Sampling Rate")]
        public string SamplingRate
        {
            get { return _SamplingRate; }
            set { _SamplingRate = value; }
        }

        string _VolumeControl;

        [Category("Audio"), DescriptionAttribute("For example 100%"), DisplayName("Volume Control")]
        public string VolumeControl
        {
            get { return _VolumeControl; }
            set { _VolumeControl = value; }
        }

        string _EncodeMode;

        [Category("Audio"), DescriptionAttribute("CBR or VBR"), DisplayName("Encode Mode")]
        public string EncodeMode
        {
            get { return _EncodeMode; }
            set { _EncodeMode = value; }
        }

        string _VBRQuality;

        [Category("Audio"), DescriptionAttribute("0 (best) to 9"), DisplayName("VBR Quality")]
        public string VBRQuality
        {
            get { return _VBRQuality; }
            set { _VBRQuality = value; }
        }
    }

    /// <summary>
    /// Offers Yes and No as the only values of a property.
    /// </summary>
    public class YesNoModeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new string[] { "Yes", "No" });
        }
    }
}
