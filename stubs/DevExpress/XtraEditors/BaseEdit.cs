// Stands in for DevExpress.XtraEditors.BaseEdit: the base of editors with their Properties (the stand-in's editors derive from their Windows Forms counterparts instead).
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit : Control
    {
        public RepositoryItem Properties { get; } = new RepositoryItem();
    }
}
