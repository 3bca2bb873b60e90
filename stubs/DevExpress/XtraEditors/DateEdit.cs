// Stands in for DevExpress.XtraEditors.DateEdit, built on DateTimePicker; DateTime and EditValue are the picked date.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class DateEdit : DateTimePicker
    {
        public DateEdit() { Format = DateTimePickerFormat.Short; }

        public DateTime DateTime
        {
            get { return Value.Date; }
            set { Value = value; }
        }

        public object EditValue
        {
            get { return DateTime; }
            set { DateTime = Convert.ToDateTime(value); }
        }

        public event EventHandler EditValueChanged
        {
            add { ValueChanged += value; }
            remove { ValueChanged -= value; }
        }
    }
}
