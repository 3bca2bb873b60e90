using System.Collections.Generic;

namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// Employee status: the grid keeps the id, the employee base stores the name.
    /// </summary>
    public class StatusSector
    {
        public int StatusSectorId { get; set; }

        public string StatusSectorName { get; set; }
    }

    public class StatusSectorList
    {
        public StatusSectorList()
        {
            StatusSector = new List<StatusSector>
            {
                new StatusSector { StatusSectorId = 2, StatusSectorName = "Активный" },
                new StatusSector { StatusSectorId = 9, StatusSectorName = "Неактивный" }
            };
        }

        public List<StatusSector> StatusSector { get; private set; }
    }
}
