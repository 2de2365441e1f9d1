// Stand-in for the host frame application's compare panel base: a grid showing the rows of a
// parameters manager port's data source that meet every filter condition.
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.Common;
using ParametersManager.Architecture;

namespace GUIDeviceLibrary.Compare
{
    public class CompareResult : PSUserControl
    {
        public IKernel kernel;
        private readonly DataGridView grid = new DataGridView();
        private IParametersManagerPort port;
        private string dataSourceId;
        private Dictionary<string, string> conditions = new Dictionary<string, string>();

        public CompareResult()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            Controls.Add(grid);
        }

        public virtual void BuildLayout(string context)
        {
        }

        public void SetDataSourcePM(IParametersManagerPort port, string name)
        {
            this.port = port;
            ShowRows();
        }

        public void SelectDisplayedData(string id)
        {
            dataSourceId = id;
            ShowRows();
        }

        public void SetFilterData(Dictionary<string, string> conditions)
        {
            this.conditions = conditions;
            ShowRows();
        }

        private void ShowRows()
        {
            grid.Rows.Clear();
            grid.Columns.Clear();
            if (port == null || dataSourceId == null)
            {
                return;
            }
            DataTable table = port.GetDataSource(dataSourceId);
            foreach (DataColumn column in table.Columns)
            {
                grid.Columns.Add(column.ColumnName, column.ColumnName);
            }
            foreach (DataRow row in table.Rows)
            {
                bool shown = true;
                foreach (KeyValuePair<string, string> condition in conditions)
                {
                    shown &= table.Columns.Contains(condition.Key) && row[condition.Key].ToString() == condition.Value;
                }
                if (shown)
                {
                    grid.Rows.Add(row.ItemArray);
                }
            }
        }
    }
}
