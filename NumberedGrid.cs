/*
 * A DataGridView that paints 1-based row numbers into the row header, starts editing on a single
 * click in non-text columns, and turns numeric edits into decimal values or null. Each override
 * does its own work first and then calls the base method, so the normal events still fire.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace bus_ticket
{
    public class NumberedGrid : DataGridView
    {
        /// <summary>
        /// Rows keep a fixed height, and copying to the clipboard leaves out header text.
        /// </summary>
        public NumberedGrid()
        {
            AllowUserToResizeRows = false;
            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (!Rows[e.RowIndex].IsNewRow && RowHeadersVisible)
            {
                int row_base = 1;
                string row_text = (e.RowIndex + row_base).ToString();
                // The width is measured on the number padded to four digits, so the header fits at
                // least four digits; for example, row index 6 is measured as "0007" while "7" is
                // drawn.
                while (row_text.Length < 4)
                    row_text = "0" + row_text;

                SizeF size = e.Graphics.MeasureString(row_text, DefaultCellStyle.Font);
                // The header only grows and never shrinks, and it keeps 20 pixels beyond the text.
                if (RowHeadersWidth < (int)(size.Width + 20))
                    RowHeadersWidth = (int)(size.Width + 20);

                Brush brush = SystemBrushes.ControlText;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Far;
                RectangleF bounds = new RectangleF(e.RowBounds.Location.X, e.RowBounds.Location.Y + (e.RowBounds.Height - size.Height) / 2, RowHeadersWidth - 10, size.Height);
                e.Graphics.DrawString((e.RowIndex + row_base).ToString(), DefaultCellStyle.Font, brush, bounds, format);
                format.Dispose();
            }
            base.OnRowPostPaint(e);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                // The type check is exact, so any other column type, including a class derived
                // from DataGridViewTextBoxColumn, enters edit mode on the first click with its
                // content selected. A click on a header (index -1) commits the edit instead.
                if (Columns[e.ColumnIndex].GetType() != typeof(DataGridViewTextBoxColumn))
                    BeginEdit(true);
            }
            else
                EndEdit();

            base.OnCellClick(e);
        }

        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                String format = Columns[e.ColumnIndex].DefaultCellStyle.Format;
                if (format.Length > 0)
                    if (format[0] == 'N') // number
                    {
                        decimal _tmp;
                        // The text is parsed with the current culture first and, if that fails,
                        // with the invariant culture and NumberStyles.Any.
                        bool parsed = (decimal.TryParse(this[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString(), out _tmp))
                            || (decimal.TryParse(this[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _tmp));
                        // Unparseable text becomes null, and so does zero unless the format is
                        // exactly "N0": with "N2", "0" becomes null, but with "N0" it stays 0.
                        if (parsed && (_tmp != 0m || format == "N0"))
                            this[e.ColumnIndex, e.RowIndex].Value = _tmp;
                        else
                            this[e.ColumnIndex, e.RowIndex].Value = null;
                    }
            }
            base.OnCellEndEdit(e);

        }
    }
}
