// Stands in for DevExpress.Utils.Images: the images of an ImageCollection, each with an optional key name.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class Images : List<Image>
    {
        private readonly Dictionary<int, string> keys = new Dictionary<int, string>();

        public void SetKeyName(int index, string name) { keys[index] = name; }
    }
}
