// Stands in for DevExpress.Utils.ImageCollection: a list of images that buttons take by index.
using System.ComponentModel;

namespace DevExpress.Utils
{
    public partial class ImageCollection : Component, ISupportInitialize
    {
        private ImageCollectionStreamer imageStream;

        public ImageCollection() { }
        public ImageCollection(IContainer container) { container.Add(this); }

        public Images Images { get; } = new Images();

        public ImageCollectionStreamer ImageStream
        {
            get { return imageStream; }
            set { imageStream = value; Images.Clear(); if (value != null) Images.AddRange(value.Images); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
