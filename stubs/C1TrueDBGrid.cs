// Stand-in for ComponentOne's C1.Win.C1TrueDBGrid grid: a DataGridView that shows and edits the
// DataTable it is given. Captions, visibility and translated value items take effect; the other
// settings are only kept.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
    public enum AlignHorzEnum { General, Near, Center, Far }
    public enum AlignVertEnum { Top, Center, Bottom }
    public enum GradientModeEnum { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }
    public enum PresentationEnum { Normal, ComboBox }

    public class Style
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public GradientModeEnum GradientMode { get; set; }
        public AlignHorzEnum HorizontalAlignment { get; set; }
        public AlignVertEnum VerticalAlignment { get; set; }
    }

    public class ValueItem
    {
        public ValueItem()
        {
        }

        public ValueItem(string value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        public object Value { get; set; }
        public object DisplayValue { get; set; }
    }

    public class ValueItems
    {
        public PresentationEnum Presentation { get; set; }
        public bool Translate { get; set; }
        public bool Validate { get; set; }
        public int DefaultItem { get; set; }
        public List<ValueItem> Values { get; } = new List<ValueItem>();
    }

    /// <summary>
    /// A column of the bound table; Value reads and writes the grid's current row.
    /// </summary>
    public class C1DataColumn
    {
        readonly C1TrueDBGrid m_Grid;
        string m_Caption;

        internal C1DataColumn(C1TrueDBGrid grid, string dataField)
        {
            m_Grid = grid;
            DataField = dataField;
            m_Caption = dataField;
        }

        public string DataField { get; }
        public string NumberFormat { get; set; }
        public ValueItems ValueItems { get; } = new ValueItems();

        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                m_Grid.ApplyColumns();
            }
        }

        public object Value
        {
            get { return CellValue(m_Grid.Bookmark); }
            set { m_Grid.Row(m_Grid.Bookmark)[DataField] = value; }
        }

        public object CellValue(int row)
        {
            return m_Grid.Row(row)[DataField];
        }
    }

    public class C1DisplayColumn
    {
        readonly C1TrueDBGrid m_Grid;
        bool m_blVisible = true;

        internal C1DisplayColumn(C1TrueDBGrid grid, C1DataColumn column)
        {
            m_Grid = grid;
            DataColumn = column;
        }

        public C1DataColumn DataColumn { get; }
        public Style Style { get; } = new Style();
        public Style HeadingStyle { get; } = new Style();
        public bool AllowFocus { get; set; } = true;
        public bool AllowSizing { get; set; } = true;
        public bool FetchStyle { get; set; }

        public bool Visible
        {
            get { return m_blVisible; }
            set
            {
                m_blVisible = value;
                m_Grid.ApplyColumns();
            }
        }

        public void AutoSize()
        {
            m_Grid.ApplyColumns();
            DataGridViewColumn col = m_Grid.GridColumn(DataColumn.DataField);
            // Unlike the real AutoSize, which fits the width once, this leaves the column in
            // AllCells mode, so DataGridView keeps resizing it as the data changes.
            if (col != null) col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }
    }

    /// <summary>
    /// Columns by position, or by data field without regard to case.
    /// </summary>
    public class C1DataColumnCollection : List<C1DataColumn>
    {
        public C1DataColumn this[string name]
        {
            get { return Find(c => string.Equals(c.DataField, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public class C1DisplayColumnCollection : List<C1DisplayColumn>
    {
        public C1DisplayColumn this[string name]
        {
            get { return Find(c => string.Equals(c.DataColumn.DataField, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public class Split
    {
        public C1DisplayColumnCollection DisplayColumns { get; } = new C1DisplayColumnCollection();
        public int ColumnCaptionHeight { get; set; }
    }

    public class PreviewInfo
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public int ZoomFactor { get; set; }
    }

    public class PrintInfo
    {
        public PageSettings PageSettings { get; set; }
    }

    public class BeforeColUpdateEventArgs : EventArgs
    {
        public BeforeColUpdateEventArgs(int colIndex, object oldValue)
        {
            ColIndex = colIndex;
            OldValue = oldValue;
        }

        public int ColIndex { get; }
        public object OldValue { get; }
        public bool Cancel { get; set; }
    }

    public class ColEventArgs : EventArgs
    {
        public ColEventArgs(int colIndex)
        {
            ColIndex = colIndex;
        }

        public int ColIndex { get; }
    }

    public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
    public delegate void ColEventHandler(object sender, ColEventArgs e);

    public class C1TrueDBGrid : UserControl, ISupportInitialize
    {
        readonly DataGridView m_Grid = new DataGridView();
        DataTable m_Table;
        int m_Bookmark;
        bool m_blEditing;
        object m_OldValue;

        public event BeforeColUpdateEventHandler BeforeColUpdate;
        public event ColEventHandler AfterColUpdate;

        public C1TrueDBGrid()
        {
            m_Grid.Name = "Grid";
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AllowUserToAddRows = false;
            m_Grid.AllowUserToDeleteRows = false;
            m_Grid.DataBindingComplete += delegate { ApplyColumns(); };
            m_Grid.CurrentCellChanged += delegate
            {
                if (m_Grid.CurrentCell != null) m_Bookmark = m_Grid.CurrentCell.RowIndex;
            };
            // A tick is a finished edit; other cells commit when the user leaves them.
            m_Grid.CellContentClick += (s, e) =>
            {
                if (m_Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) m_Grid.EndEdit();
            };
            m_Grid.CellBeginEdit += (s, e) =>
            {
                m_OldValue = Row(e.RowIndex)[m_Grid.Columns[e.ColumnIndex].DataPropertyName];
                m_blEditing = true;
            };
            // Translated value items show each stored value as its display text.
            m_Grid.CellFormatting += (s, e) =>
            {
                ValueItems items = TranslatedItems(e.ColumnIndex);
                ValueItem item = items == null ? null : items.Values.Find(v => Equals(v.Value, e.Value));
                if (item == null) return;
                e.Value = item.DisplayValue;
                e.FormattingApplied = true;
            };
            m_Grid.CellValueChanged += Grid_CellValueChanged;
            m_Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Controls.Add(m_Grid);
        }

        public C1DataColumnCollection Columns { get; } = new C1DataColumnCollection();
        public List<Split> Splits { get; } = new List<Split> { new Split() };
        public List<Image> Images { get; } = new List<Image>();
        public Style CaptionStyle { get; } = new Style();
        public Style HeadingStyle { get; } = new Style();
        public PreviewInfo PreviewInfo { get; } = new PreviewInfo();
        public PrintInfo PrintInfo { get; } = new PrintInfo();
        public int CaptionHeight { get; set; }
        public string GroupByCaption { get; set; }
        public string PropBag { get; set; }
        public bool AllowColMove { get; set; }
        public bool AllowColSelect { get; set; }
        public bool AllowRowSelect { get; set; }
        public bool AllowSort { get; set; }
        public int Col { get; set; }

        /// <summary>
        /// The bound table; its columns make Columns and Splits[0].DisplayColumns.
        /// </summary>
        public object DataSource
        {
            get { return m_Table; }
            set
            {
                // Only a DataTable is accepted: any other source throws InvalidCastException here,
                // while the real grid also binds lists, views and data sets.
                m_Table = (DataTable)value;
                Columns.Clear();
                Splits[0].DisplayColumns.Clear();
                foreach (DataColumn dc in m_Table.Columns)
                {
                    C1DataColumn col = new C1DataColumn(this, dc.ColumnName);
                    Columns.Add(col);
                    Splits[0].DisplayColumns.Add(new C1DisplayColumn(this, col));
                }
                m_Bookmark = 0;
                m_Grid.DataSource = m_Table;
                ApplyColumns();
            }
        }

        /// <summary>
        /// The current row.
        /// </summary>
        public int Bookmark
        {
            get { return m_Bookmark; }
            set
            {
                m_Bookmark = value;
                DataGridViewCell cell = m_Grid.CurrentCell;
                // Inside an edit the grid keeps its cell; Bookmark still moves.
                if (cell != null && !m_Grid.IsCurrentCellInEditMode && value >= 0 && value < m_Grid.RowCount && cell.RowIndex != value)
                {
                    try
                    {
                        m_Grid.CurrentCell = m_Grid[cell.ColumnIndex, value];
                    }
                    catch (InvalidOperationException)
                    {
                        // The grid refuses to leave its cell; Bookmark still moves.
                    }
                }
            }
        }

        public object this[int row, string column]
        {
            get { return Row(row)[Columns[column].DataField]; }
        }

        /// <summary>
        /// Commits a pending cell edit.
        /// </summary>
        public new void Update()
        {
            m_Grid.EndEdit();
        }

        /// <summary>
        /// Saved layouts are not read by this stand-in.
        /// </summary>
        public void LoadLayout(string filename)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal DataRow Row(int row)
        {
            return m_Table.DefaultView[row].Row;
        }

        internal DataGridViewColumn GridColumn(string dataField)
        {
            foreach (DataGridViewColumn col in m_Grid.Columns)
            {
                if (col.DataPropertyName == dataField) return col;
            }
            return null;
        }

        ValueItems TranslatedItems(int colIndex)
        {
            C1DataColumn col = Columns[m_Grid.Columns[colIndex].DataPropertyName];
            return col != null && col.ValueItems.Translate ? col.ValueItems : null;
        }

        internal void ApplyColumns()
        {
            foreach (C1DisplayColumn dc in Splits[0].DisplayColumns)
            {
                DataGridViewColumn col = GridColumn(dc.DataColumn.DataField);
                if (col != null)
                {
                    col.HeaderText = dc.DataColumn.Caption;
                    col.Visible = dc.Visible;
                }
            }
        }

        void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_blEditing) return;
            m_blEditing = false;
            // A typed display text of translated value items is stored as its value; with
            // Validate, any other text is refused and the old value stays.
            DataGridViewCell cell = m_Grid[e.ColumnIndex, e.RowIndex];
            ValueItems items = TranslatedItems(e.ColumnIndex);
            ValueItem item = items == null ? null : items.Values.Find(v => Equals(v.DisplayValue, cell.Value));
            if (item != null)
            {
                cell.Value = item.Value;
            }
            else if (items != null && items.Validate)
            {
                cell.Value = m_OldValue;
                return;
            }
            BeforeColUpdateEventArgs args = new BeforeColUpdateEventArgs(e.ColumnIndex, m_OldValue);
            if (BeforeColUpdate != null) BeforeColUpdate(this, args);
            if (args.Cancel)
            {
                cell.Value = m_OldValue;
            }
            else if (AfterColUpdate != null)
            {
                AfterColUpdate(this, new ColEventArgs(e.ColumnIndex));
            }
        }
    }
}
