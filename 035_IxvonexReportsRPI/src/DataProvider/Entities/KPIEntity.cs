/*
 * Immutable record of an aim type: the id and name are set by the constructor and never change
 * afterwards.
 */
namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// KPI (aim type) entity
    /// </summary>
    public class KPIEntity
    {
        public KPIEntity(long typeId, string typeName)
        {
            TypeId = typeId;
            TypeName = typeName;
        }

        public long TypeId { get; private set; }
        public string TypeName { get; private set; }
    }
}
