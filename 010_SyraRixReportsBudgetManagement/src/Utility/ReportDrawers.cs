/*
 * Turns a drawer name such as KIND_COLOR_TEXTCOLOR_TYPE into a DrawFunction that paints a
 * tree-list cell in one of four ways: plain text, signed text, a centered deviation bar or a
 * progress bar. GetDrawer parses the name, stores the brushes and the name on the instance, and
 * returns a painter method from a dictionary. The painters read that instance state when they run,
 * so each GetDrawer call changes how every delegate this instance has already returned will draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.BudgetManagement.Utility
{
    public class ReportDrawers
    {
        /// <summary>
        /// Keys are uppercase kind names, and GetDrawer uppercases the first name part before
        /// looking it up.
        /// </summary>
        private readonly Dictionary<string, DrawFunction> drawers =
           new Dictionary<string, DrawFunction>();

        private Brush mainBrush;
        private Brush textBrush;

        /// <summary>
        /// Full name from the latest GetDrawer call, which DrawProgress splits again to read the
        /// fourth part.
        /// </summary>
        private string activeDrawer = "";

        public ReportDrawers()
        {
            drawers.Add("UNSIGNED", DrawUnsigned);
            drawers.Add("SIGNED", DrawSigned);
            drawers.Add("DEVIATION", DrawDeviator);
            drawers.Add("PROGRESS", DrawProgress);
        }

        public DrawFunction GetDrawer(string drawerName)
        {
            // A name with no underscore returns null, even for a known kind, but the black brush
            // set here still applies to delegates returned earlier.
            activeDrawer = drawerName;
            mainBrush = Brushes.Black;

            var arr = activeDrawer.Split('_');
            if (arr.Length > 1)
            {
                mainBrush = new SolidBrush((Color)new ColorConverter().ConvertFromString(arr[1]));

                if (arr.Length > 2)
                {
                    // Set only when a third part exists; otherwise textBrush keeps the brush from
                    // an earlier call, or stays null if no call has set it.
                    textBrush = new SolidBrush((Color)new ColorConverter().ConvertFromString(arr[2]));
                }

                // The kind lookup ignores case, so "progress_Red" finds DrawProgress.
                var drawerName2 = arr[0].ToUpper();

                if (drawers.ContainsKey(drawerName2))
                {
                    return drawers[drawerName2];
                }
            }

            return null;
        }

        /// <summary>
        /// Centers the value, formatting decimals as N2 and using ToString for any other type.
        /// </summary>
        public bool DrawUnsigned(TreeList sender, CustomDrawNodeCellEventArgs e, object columnValue,
                                      Rectangle bounds)
        {
            var displayString = columnValue.ToString();
            if (columnValue.GetType() == typeof(decimal))
            {
                displayString = ((decimal)columnValue).ToString("N2");
            }

            e.Graphics.DrawString(displayString,
                e.Appearance.Font,
                mainBrush,
                bounds,
                new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                });
            return true;
        }

        /// <summary>
        /// Right-aligns an N2 number with a plus for positive values; negatives get their minus
        /// from the format and zero gets no sign. The direct cast needs a boxed decimal.
        /// </summary>
        public bool DrawSigned(TreeList sender, CustomDrawNodeCellEventArgs e, object columnValue, Rectangle bounds)
        {
            var displayString = string.Format("{0}{1}",
                Convert.ToDecimal(columnValue) > 0 ? "+" : "", ((decimal)columnValue).ToString("N2"));

            e.Graphics.DrawString(displayString,
                e.Appearance.Font,
                mainBrush,
                bounds,
                new StringFormat
                {
                    Alignment = StringAlignment.Far,
                    LineAlignment = StringAlignment.Center
                });
            return true;
        }

        /// <summary>
        /// Clamps the percentage to ±100 and draws a bar out from the middle of the area left of a
        /// 100-pixel text strip. With Width 300 the bar area is 200 and center is X+100: an input
        /// of 50 gives val 50, and -150 clamps to -100, giving a bar that reaches the left edge.
        /// </summary>
        public bool DrawDeviator(TreeList sender, CustomDrawNodeCellEventArgs e,
                                      object columnValue, Rectangle bounds)
        {
            const double percentRestriction = 100;
            double valueConvertedToPersentage = Convert.ToDouble(Convert.ToDouble(columnValue));
            if (Math.Abs(valueConvertedToPersentage) > percentRestriction)
            {
                valueConvertedToPersentage = percentRestriction * Math.Sign(valueConvertedToPersentage);
            }

            int center = bounds.X + Convert.ToInt32((bounds.Width - 100) / 2);

            var val = Convert.ToInt32((bounds.Width - 100) * valueConvertedToPersentage / Convert.ToDouble(2 * percentRestriction));

            // A zero value still draws a one-pixel sliver left of center.
            e.Graphics.FillPolygon(mainBrush, new[]{
                                            new Point(center, bounds.Y),
                                            new Point(center + (val == 0 ? -1 : val), bounds.Y),
                                            new Point(center + (val == 0 ? -1 : val), bounds.Bottom),
                                            new Point(center, bounds.Bottom)});

            // The text shows the raw, unclamped value and is right-aligned with textBrush, so it
            // lands in the reserved strip.
            var displayString = string.Format("{0}{1}%",
                Convert.ToDecimal(columnValue) > 0 ? "+" : "", columnValue);

            e.Graphics.DrawString(displayString,
                e.Appearance.Font,
                textBrush,
                bounds,
                new StringFormat
                {
                    Alignment = StringAlignment.Far,
                    LineAlignment = StringAlignment.Center
                });

            // Separator between the bar area and the text strip.
            e.Graphics.DrawLine(Constants.CellBorder,
                bounds.Right - 100,
                bounds.Y,
                bounds.Right - 100,
                bounds.Bottom);
            return true;
        }

        public bool DrawProgress(TreeList sender, CustomDrawNodeCellEventArgs e, object columnValue,
                                   Rectangle bounds)
        {
            decimal value = ConvertEx.ToDecimal(columnValue);

            string displayString = string.Empty;
            var arr = activeDrawer.Split('_');

            // A fourth name part picks the resource format: C for cost, S for sale, anything else
            // for MACO. With fewer than four parts the bar is drawn without text.
            if (arr.Length == 4)
            {
                string mcType = arr[3].ToUpper();

                displayString = string.Format(
                    mcType.Equals("C") ? Resource.Drawer_Cost : (mcType.Equals("S") ? Resource.Drawer_Sale : Resource.Drawer_Maco),
                                            value);
            }

            DrawProgressWithText(sender, e, columnValue, displayString, bounds);

            return true;
        }

        /// <summary>
        /// Fills from the left edge in proportion to the value, capped at 100: with Width 200, a
        /// value of 35 gives a 70-pixel bar and 250 fills the whole cell.
        /// </summary>
        private void DrawProgressWithText(TreeList gv, CustomDrawNodeCellEventArgs e, object columnValue,
                                         string displayString, Rectangle bounds)
        {
            decimal maxValue = 100;
            decimal value = ConvertEx.ToDecimal(columnValue);

            if (value > maxValue)
            {
                value = maxValue;
            }

            e.Graphics.FillRectangle(mainBrush, new Rectangle(bounds.X, bounds.Y,
                Convert.ToInt32(bounds.Width * value / (maxValue < 1 ? 1 : maxValue)), bounds.Height));


            e.Graphics.DrawString(displayString,
                e.Appearance.Font,
                textBrush,
                bounds,
                new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                });
        }
    }
}
