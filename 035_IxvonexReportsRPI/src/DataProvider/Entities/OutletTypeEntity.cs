/*
 * Immutable outlet type record: id, name, OLGroupId, the DLM DateTime and status are fixed by the
 * constructor. AimEditForm turns each Id and Name into an outlet type choice; the other values are
 * not read there.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Outlet type entity
    /// </summary>
    public class OutletTypeEntity
    {
        public OutletTypeEntity(long id, string name, int oLGroupId, DateTime dLM, int status)
        {
            Id = id;
            Name = name;
            OLGroupId = oLGroupId;
            DLM = dLM;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public int OLGroupId { get; private set; }
        public DateTime DLM { get; private set; }
        public int Status { get; private set; }
    }
}
