/*
 * A combo-box grid column that takes its choices from a string collection and binds each cell to
 * the data property named like the column.
 */
using System.Collections.Specialized;
using System.Windows.Forms;


namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    public class DataGridComboBoxColumn: System.Windows.Forms.DataGridViewComboBoxColumn
    {
        public DataGridComboBoxColumn(StringCollection dataSource, string name)
        {
            // show existing characteristics used as the data source
            this.DataSource = dataSource;
            this.DataPropertyName = this.Name = name;                       
            this.DefaultCellStyle.NullValue = null;
            this.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        }
    }
}
