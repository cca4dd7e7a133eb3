/*
 * GListBoxItem carries the text lines, image index and tool tip of one row, and GListBox paints
 * such rows itself. Setting OwnerDrawFixed in the constructor gives every row the same height and
 * sends painting to OnDrawItem. OnDrawItem draws the image vertically centred at the left, then a
 * bold title, then Line2 and an optional Line3 in a font at 70 percent size. Items that are not
 * GListBoxItem are drawn as their ToString in bold only.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VeltaRio
{
    /// <summary>
    /// One entry of a <see cref="GListBox"/>: a title, a second and third line, the image index and a tool tip.
    /// </summary>
    public class GListBoxItem
    {
        public GListBoxItem(string text, string line2, int imageIndex, string toolTip, string line3)
        {
            Text = text;
            Line2 = line2;
            ImageIndex = imageIndex;
            ToolTip = toolTip;
            Line3 = line3;
        }

        public string Text { get; set; }

        public string Line2 { get; set; }

        public string Line3 { get; set; }

        public int ImageIndex { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The list box shows and matches items through ToString, so the title stands for the item.
        /// </summary>
        public override string ToString() => Text;
    }

    /// <summary>
    /// A list box that draws each item with an image of its <see cref="ImageList"/> and up to three lines of text.
    /// </summary>
    public class GListBox : ListBox
    {
        public GListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public ImageList ImageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Background and focus are drawn before the index check, so a row with index -1, as
            // can occur in an empty focused list, is still cleared.
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }

            var item = Items[e.Index] as GListBoxItem;
            Rectangle bounds = e.Bounds;
            int textLeft = bounds.Left;
            // An image index outside the list draws no image and leaves the text at the row's left
            // edge.
            if (item != null && ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
            {
                Size imageSize = ImageList.ImageSize;
                ImageList.Draw(e.Graphics, bounds.Left, bounds.Top + (bounds.Height - imageSize.Height) / 2, item.ImageIndex);
                // With 32-pixel images the text starts 36 pixels from the left edge, leaving a
                // 4-pixel gap.
                textLeft += imageSize.Width + 4;
            }

            string text = item == null ? Items[e.Index].ToString() : item.Text;
            // Both fonts and the brush are created on each paint and disposed by the using blocks.
            using (var bold = new Font(e.Font, FontStyle.Bold))
            using (var small = new Font(e.Font.FontFamily, e.Font.Size * 0.7f))
            using (var brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(text, bold, brush, textLeft, bounds.Top);
                if (item != null)
                {
                    // Line2 starts one bold line height below the top and Line3 one small line
                    // height below Line2.
                    float top = bounds.Top + bold.GetHeight(e.Graphics);
                    e.Graphics.DrawString(item.Line2, small, brush, textLeft, top);
                    if (!string.IsNullOrEmpty(item.Line3))
                    {
                        e.Graphics.DrawString(item.Line3, small, brush, textLeft, top + small.GetHeight(e.Graphics));
                    }
                }
            }
        }
    }
}
