/*
 * A column installs a cell template carrying an Enabled flag, and the grid clones that template
 * for each new cell, so Clone has to carry the flag across. An enabled cell paints as a normal
 * button. A disabled cell paints its own background, border, greyed button and grey text.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace RENSATO.SSM.ServiceManager
{
    /// <summary>Button column of the service list whose cells can be shown disabled.</summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            // New rows get copies of this template, so their cells start with Enabled true.
            CellTemplate = new DataGridViewDisableButtonCell();
        }
    }

    /// <summary>
    /// Button cell with Enabled: a disabled cell is drawn with grey text (read-only mode, 022
    /// config.ini CONTROL_SERVICE not 1).
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public bool Enabled { get; set; } = true;

        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            // Enabled is copied by hand because the base button cell does not know this property.
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // base.Paint is skipped for a disabled cell, so the background is filled here.
            graphics.FillRectangle(new SolidBrush(cellStyle.BackColor), cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            // The button is inset 2 pixels on each side. For example, a 100x24 cell gives a 96x20
            // button, which leaves the border visible.
            Rectangle button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            ButtonRenderer.DrawButton(graphics, button, PushButtonState.Disabled);
            TextRenderer.DrawText(graphics, formattedValue as string, DataGridView.Font, button, SystemColors.GrayText);
        }
    }
}
