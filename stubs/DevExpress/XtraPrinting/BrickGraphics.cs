// Stands in for DevExpress.XtraPrinting.BrickGraphics: collects the texts drawn into an area.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class BrickGraphics : IBrickGraphics
    {
        internal List<string> Texts { get; } = new List<string>();

        public TextBrick DrawString(string text, Color foreColor, RectangleF rect, BorderSide sides)
        {
            var brick = new TextBrick(sides, 1f, Color.Empty, Color.Transparent, foreColor) { Text = text, Rect = rect };
            DrawBrick(brick, rect);
            return brick;
        }

        public Brick DrawBrick(Brick brick, RectangleF rect)
        {
            var text = brick as TextBrick;
            // Keeps only text bricks' text and ignores rect; DevExpress lays the brick out.
            if (text != null && text.Text != null) Texts.Add(text.Text);
            return brick;
        }
    }
}
