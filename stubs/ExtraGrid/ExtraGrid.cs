// Stand-in for burgeon.WinControls.ExtraGrid, a grid control from outside this project that
// can't be had: a DataGrid with only the members that the choice dialogs call.
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace burgeon.WinControls
{
    /// <summary>
    /// A DataGrid whose columns go into one table style, CurTableStyle, in the order they are added.
    /// </summary>
    public class ExtraGrid : DataGrid
    {
        private DataGridTableStyle _curTableStyle = new DataGridTableStyle();

        /// <summary>
        /// The style that AddTextColumn fills and BindGrid shows.
        /// </summary>
        public DataGridTableStyle CurTableStyle
        {
            get { return _curTableStyle; }
            set { _curTableStyle = value; }
        }

        /// <summary>
        /// The name of the table that CurTableStyle maps.
        /// </summary>
        public string MappingName
        {
            get { return _curTableStyle.MappingName; }
            set { _curTableStyle.MappingName = value; }
        }

        /// <summary>
        /// Mono's DataGrid takes one style per MappingName, and the designer code adds several
        /// unnamed ones: only CurTableStyle is kept.
        /// </summary>
        public new TableStyleList TableStyles
        {
            get { return new TableStyleList(this); }
        }

        public void AddTextColumn(string column, string header, int width)
        {
            DataGridTextBoxColumn col = new DataGridTextBoxColumn();
            col.MappingName = column;
            col.HeaderText = header;
            col.Width = width;
            _curTableStyle.GridColumnStyles.Add(col);
        }

        public void AddHideTextColumn(string column)
        {
            AddTextColumn(column, string.Empty, 0);
        }

        public void BindGrid(DataView view)
        {
            base.TableStyles.Clear();
            base.TableStyles.Add(_curTableStyle);
            this.DataSource = view;
            view.ListChanged -= OnViewListChanged;
            view.ListChanged += OnViewListChanged;
        }

        /// <summary>
        /// Mono's DataGrid fails inside its CurrentCell setter when the first row comes into an empty
        /// bound view, and then ignores every later CurrentCell: that state is cleared here.
        /// </summary>
        private void OnViewListChanged(object sender, ListChangedEventArgs e)
        {
            FieldInfo setting = typeof(DataGrid).GetField("setting_current_cell", BindingFlags.NonPublic | BindingFlags.Instance);
            if (setting != null)
                setting.SetValue(this, false);
        }

        /// <summary>
        /// What the designer code's TableStyles.AddRange reaches.
        /// </summary>
        public class TableStyleList
        {
            private ExtraGrid _grid;

            internal TableStyleList(ExtraGrid grid)
            {
                _grid = grid;
            }

            public void AddRange(DataGridTableStyle[] styles)
            {
                foreach (DataGridTableStyle style in styles)
                    if (style == _grid.CurTableStyle)
                        ((DataGrid)_grid).TableStyles.Add(style);
            }
        }
    }
}
