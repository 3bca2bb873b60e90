using System.Collections.Generic;

namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// Work schedule: the grid keeps the id, the employee base stores the name.
    /// </summary>
    public class WorkSchema
    {
        public int WorkSchemaId { get; set; }

        public string WorkSchemaName { get; set; }
    }

    public class WorkSchemaList
    {
        public WorkSchemaList()
        {
            WorkSchemata = new List<WorkSchema>
            {
                new WorkSchema { WorkSchemaId = 1, WorkSchemaName = "5/2" },
                new WorkSchema { WorkSchemaId = 2, WorkSchemaName = "2/2" },
                new WorkSchema { WorkSchemaId = 3, WorkSchemaName = "6/1" }
            };
        }

        public List<WorkSchema> WorkSchemata { get; private set; }
    }
}
