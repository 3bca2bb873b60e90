// Stands in for DevExpress.XtraPrinting.CreateAreaEventArgs: the graphics a report area is drawn with.
using System;

namespace DevExpress.XtraPrinting
{
    public partial class CreateAreaEventArgs : EventArgs
    {
        public CreateAreaEventArgs(BrickGraphics graph) { Graph = graph; }
        public BrickGraphics Graph { get; private set; }
    }
}
