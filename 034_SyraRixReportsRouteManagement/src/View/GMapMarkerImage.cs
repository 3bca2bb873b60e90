/*
 * Map marker that draws a given image centred on its point, and falls back to the base marker
 * rendering when no image is given.
 */
using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace SyraRix.Reports.RouteManagement.View
{
    /// <summary>
    /// Map marker drawn as a picture centred on its position.
    /// </summary>
    public class GMapMarkerImage : GMapMarker
    {
        private readonly Image _image;

        public GMapMarkerImage(PointLatLng p, Image image)
            : base(p)
        {
            _image = image;
            if (image != null)
            {
                // The marker's Size follows the image; with a null image the base Size is kept.
                Size = image.Size;
            }
        }

        public Image Image
        {
            get { return _image; }
        }

        public override void OnRender(Graphics g, Point local)
        {
            if (_image == null)
            {
                base.OnRender(g, local);
                return;
            }

            // Integer halving centres the image: a 33×21 image at local (100, 50) is drawn from
            // (84, 40).
            g.DrawImage(_image, local.X - _image.Width / 2, local.Y - _image.Height / 2, _image.Width, _image.Height);
        }
    }
}
