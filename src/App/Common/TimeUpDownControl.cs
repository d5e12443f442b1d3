using System;
using System.Globalization;
using System.Windows.Forms;

namespace App.Common
{
    /// <summary>
    /// A time box: the text "hh:mm:ss.fff" with an up-down beside it that steps by a second. The
    /// static conversions read "hh:mm:ss", "hh:mm:ss.f…" and "hh:mm:ss:f…" alike.
    /// </summary>
    public class TimeUpDownControl : UserControl
    {
        public TextBox txtBox = new TextBox();
        public NumericUpDown nUpDown = new NumericUpDown();

        /// <summary>
        /// The text that a rejected input is put back to.
        /// </summary>
        public string LastAcceptedValue = "";

        public TimeUpDownControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            nUpDown.Dock = DockStyle.Right;
            nUpDown.Width = 18;
            nUpDown.Maximum = int.MaxValue;
            nUpDown.Increment = 1000;
            nUpDown.ValueChanged += delegate
            {
                if (nUpDown.Focused)
                    txtBox.Text = MsecsToString((int)nUpDown.Value);
            };
            txtBox.Dock = DockStyle.Fill;
            Controls.Add(txtBox);
            Controls.Add(nUpDown);
            Height = txtBox.PreferredHeight;
        }

        public override string Text
        {
            get { return txtBox.Text; }
            set
            {
                txtBox.Text = value;
                try { nUpDown.Value = StringToMsecs(value); }
                catch { }
            }
        }

        public TimeSpan Time
        {
            get { return TimeSpan.FromMilliseconds(StringToMsecs(Text)); }
            set { Text = MsecsToString((int)value.TotalMilliseconds); }
        }

        /// <summary>
        /// Milliseconds in a time text. A fraction counts as a decimal fraction of a second.
        /// </summary>
        public static int StringToMsecs(string str)
        {
            string[] parts = str.Trim().Split(':', '.');
            if (parts.Length < 3 || parts.Length > 4)
                throw new FormatException("Not a time: " + str);
            int msecs = ((int.Parse(parts[0]) * 60 + int.Parse(parts[1])) * 60 + int.Parse(parts[2])) * 1000;
            if (parts.Length == 4)
                msecs += (int)Math.Round(double.Parse("0." + parts[3], CultureInfo.InvariantCulture) * 1000);
            return msecs;
        }

        public static string MsecsToString(int msecs)
        {
            TimeSpan ts = TimeSpan.FromMilliseconds(msecs);
            return ((int)ts.TotalHours).ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000");
        }

        /// <summary>
        /// Hundredths of a second in "hh:mm:ss.ff", as FFMPEGInfo.TimeStringToMsecs reads it.
        /// </summary>
        public static int StringToMsecs2DecimalPlaces(string str)
        {
            return BelneVan.FFMPEGInfo.TimeStringToMsecs(str.Trim());
        }

        public static string MsecsToString2DecimalPlaces(int hundredths)
        {
            return MsecsToString(hundredths * 10).Substring(0, 11);
        }
    }
}
