// Stands in for DevExpress.Utils.ImageCollectionStreamer: the images of an ImageCollection as stored in resources.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }
}
