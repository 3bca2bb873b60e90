/*
 * Immutable record of one DSM row: the constructor sets every value, and the private setters
 * prevent later changes.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// DSM entity
    /// </summary>
    public class DSMEntity
    {
        /// <summary>
        /// Arguments are positional and several share a type. Callers must pass them in exactly
        /// this order: swapping name and pass, or uLM and email, still compiles.
        /// </summary>
        public DSMEntity(long id, int rMId, string name, string pass, DateTime dLM, string uLM, string email, int channelTypeId, bool status)
        {
            Id = id;
            RMId = rMId;
            Name = name;
            Pass = pass;
            DLM = dLM;
            ULM = uLM;
            Email = email;
            ChannelTypeId = channelTypeId;
            Status = status;
        }

        public long Id { get; private set; }
        public int RMId { get; private set; }
        public string Name { get; private set; }
        public string Pass { get; private set; }
        public DateTime DLM { get; private set; }
        public string ULM { get; private set; }
        public string Email { get; private set; }
        public int ChannelTypeId { get; private set; }
        public bool Status { get; private set; }
    }
}
