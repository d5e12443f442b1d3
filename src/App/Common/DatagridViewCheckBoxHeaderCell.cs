using System.Drawing;
using System.Windows.Forms;

namespace App.Common
{
    public delegate void CheckBoxClickedHandler(bool state);

    /// <summary>
    /// A column header with a check box; a click on the box flips it and raises OnCheckBoxClicked
    /// with the new state.
    /// </summary>
    public class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        bool isChecked = false;
        Rectangle box;

        public event CheckBoxClickedHandler OnCheckBoxClicked;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            box = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(graphics, box, isChecked ? ButtonState.Checked : ButtonState.Normal);
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            Rectangle bounds = DataGridView.GetCellDisplayRectangle(ColumnIndex, -1, false);
            if (box.Contains(bounds.X + e.X, bounds.Y + e.Y))
            {
                isChecked = !isChecked;
                if (OnCheckBoxClicked != null)
                    OnCheckBoxClicked(isChecked);
                DataGridView.InvalidateCell(this);
            }
            base.OnMouseClick(e);
        }
    }
}
