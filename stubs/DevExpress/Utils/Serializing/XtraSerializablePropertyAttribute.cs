// Stands in for DevExpress.Utils.Serializing.XtraSerializablePropertyAttribute: marks a property stored in a saved layout.
using System;

namespace DevExpress.Utils.Serializing
{
    [AttributeUsage(AttributeTargets.Property)]
    public partial class XtraSerializablePropertyAttribute : Attribute
    {
    }
}
