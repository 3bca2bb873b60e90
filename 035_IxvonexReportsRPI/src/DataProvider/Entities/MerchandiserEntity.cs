/*
 * Immutable merchandiser record: id, name, supervisor id and status are fixed by the constructor,
 * since every setter is private. Id is a long, while SupervisorId and Status are int.
 */
namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Merchandiser entity
    /// </summary>
    public class MerchandiserEntity
    {
        public MerchandiserEntity(long id, string name, int supervisorId, int status)
        {
            Id = id;
            Name = name;
            SupervisorId = supervisorId;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public int SupervisorId { get; private set; }
        public int Status { get; private set; }
    }
}
