// Stands in for DevExpress.Utils.ImageCollection: the size of its images.
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollection
    {
        public Size ImageSize { get; set; }
    }
}
