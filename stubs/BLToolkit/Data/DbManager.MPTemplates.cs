// Stands in for BLToolkit.Data.DbManager.SetSpCommand(string, params object[]) (DbManager here is not partial: an extension).
using System.Data;
using System.Linq;

namespace BLToolkit.Data
{
    public static class DbManagerObjectParameters
    {
        public static DbManager SetSpCommand(this DbManager db, string spName, params object[] parameters)
        {
            return db.SetSpCommand(spName, parameters.Cast<IDbDataParameter>().ToArray());
        }
    }
}
