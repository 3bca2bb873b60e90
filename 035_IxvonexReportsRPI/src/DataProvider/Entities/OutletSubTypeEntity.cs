/*
 * Immutable outlet subtype record: id, name, OLTypeId, the DLM DateTime and status are set once by
 * the constructor. AimEditForm turns each Id and Name into an outlet subtype choice; OLTypeId is
 * an int, while Id is a long.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Outlet subtype entity
    /// </summary>
    public class OutletSubTypeEntity
    {
        public OutletSubTypeEntity(long id, string name, int oLTypeId, DateTime dLM, int status)
        {
            Id = id;
            Name = name;
            OLTypeId = oLTypeId;
            DLM = dLM;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public int OLTypeId { get; private set; }
        public DateTime DLM { get; private set; }
        public int Status { get; private set; }
    }
}
