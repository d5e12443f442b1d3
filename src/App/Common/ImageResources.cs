// The program's images are not part of the source: each one is a blank placeholder of its size.
using System.Collections.Generic;
using System.Drawing;

namespace App.Common
{
    internal static class ImageResources
    {
        static readonly Dictionary<int, Bitmap> blanks = new Dictionary<int, Bitmap>();

        /// <summary>
        /// One shared blank image a size, since the grid asks for its icons on every paint.
        /// </summary>
        static Bitmap Blank(int size)
        {
            Bitmap blank;
            if (!blanks.TryGetValue(size, out blank))
                blanks[size] = blank = new Bitmap(size, size);
            return blank;
        }

        public static Bitmap add1 { get { return Blank(24); } }
        public static Bitmap brush21 { get { return Blank(24); } }
        public static Bitmap check { get { return Blank(16); } }
        public static Bitmap cut { get { return Blank(16); } }
        public static Bitmap cut1 { get { return Blank(24); } }
        public static Bitmap delete1 { get { return Blank(24); } }
        public static Bitmap disk_blue { get { return Blank(16); } }
        public static Bitmap document_plain_new { get { return Blank(16); } }
        public static Bitmap earth { get { return Blank(16); } }
        public static Bitmap exit { get { return Blank(16); } }
        public static Bitmap facebook_24 { get { return Blank(24); } }
        public static Bitmap ff { get { return Blank(16); } }
        public static Bitmap flash1 { get { return Blank(24); } }
        public static Bitmap folder { get { return Blank(16); } }
        public static Bitmap folder_add1 { get { return Blank(24); } }
        public static Bitmap fr { get { return Blank(16); } }
        public static Bitmap googleplus_24 { get { return Blank(24); } }
        public static Bitmap help2 { get { return Blank(16); } }
        public static Bitmap import1 { get { return Blank(24); } }
        public static Bitmap linkedin_24 { get { return Blank(24); } }
        public static Bitmap mail { get { return Blank(24); } }
        public static Bitmap media_pause { get { return Blank(16); } }
        public static Bitmap media_play { get { return Blank(16); } }
        public static Bitmap media_play_green { get { return Blank(16); } }
        public static Bitmap media_play_green1 { get { return Blank(16); } }
        public static Bitmap media_stop { get { return Blank(16); } }
        public static Bitmap merge_16 { get { return Blank(16); } }
        public static Bitmap merge_24 { get { return Blank(24); } }
        public static Bitmap mute { get { return Blank(16); } }
        public static Bitmap pause { get { return Blank(16); } }
        public static Bitmap play { get { return Blank(16); } }
        public static Bitmap preferences { get { return Blank(16); } }
        public static Bitmap setend_24 { get { return Blank(24); } }
        public static Bitmap setstart_24 { get { return Blank(24); } }
        public static Bitmap social_twitter_box_white_icon_24 { get { return Blank(24); } }
        public static Bitmap stop { get { return Blank(16); } }
        public static Bitmap twitter_24 { get { return Blank(24); } }

        public static Icon movie_converter_48b { get { return Icon.FromHandle(Blank(48).GetHicon()); } }
    }
}
