/*
 * Immutable outlet group record holding id, name, the DLM DateTime and status, all set once by the
 * constructor. AimEditForm uses only Id and Name, as the outlet group choices.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Outlet group entity
    /// </summary>
    public class OutletGroupEntity
    {
        public OutletGroupEntity(long id, string name, DateTime dLM, int status)
        {
            Id = id;
            Name = name;
            DLM = dLM;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public DateTime DLM { get; private set; }
        public int Status { get; private set; }
    }
}
