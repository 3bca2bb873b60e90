/*
 * Immutable route record: id, name, MerchId, CityId, the IsOrdered flag and status, fixed by the
 * constructor. RPIMainControl lists each route's Id and Name as the POC route filter, after a -1
 * any-value item.
 */
namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Route entity
    /// </summary>
    public class RouteEntity
    {
        public RouteEntity(long id, string name, int merchId, int cityId, bool isOrdered, int status)
        {
            Id = id;
            Name = name;
            MerchId = merchId;
            CityId = cityId;
            IsOrdered = isOrdered;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public int MerchId { get; private set; }
        public int CityId { get; private set; }
        public bool IsOrdered { get; private set; }
        public int Status { get; private set; }
    }
}
