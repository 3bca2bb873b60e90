// Stand-in for BLToolkit.Mapping.MapFieldAttribute: names the result column a property is filled from.
using System;

namespace BLToolkit.Mapping
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class MapFieldAttribute : Attribute
    {
        public MapFieldAttribute(string mapName)
        {
            MapName = mapName;
        }

        public string MapName { get; private set; }
    }
}
