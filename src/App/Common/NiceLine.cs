using System.Drawing;
using System.Windows.Forms;

namespace App.Common
{
    /// <summary>
    /// A horizontal separator line: dark above light, across the control's width.
    /// </summary>
    public class NiceLine : Control
    {
        public NiceLine()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
        }
    }
}
