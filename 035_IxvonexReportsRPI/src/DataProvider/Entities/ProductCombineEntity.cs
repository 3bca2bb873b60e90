/*
 * Immutable SKU record with id, name, short name, DLM, ULM and status, all fixed by the
 * constructor. AimEditForm shows only Id and Name as the SKU choices.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Product combine (SKU) entity
    /// </summary>
    public class ProductCombineEntity
    {
        public ProductCombineEntity(long id, string name, string shortName, DateTime dLM, string uLM, int status)
        {
            Id = id;
            Name = name;
            ShortName = shortName;
            DLM = dLM;
            ULM = uLM;
            Status = status;
        }

        public long Id { get; private set; }
        public string Name { get; private set; }
        public string ShortName { get; private set; }
        public DateTime DLM { get; private set; }
        public string ULM { get; private set; }
        public int Status { get; private set; }
    }
}
