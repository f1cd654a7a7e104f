/*
 * Opens Form1 through Ui.Run and OpenForm1, finds controls by name or by text, acts on them, and
 * checks both the controls and form.MyData. The list Run returns is kept as boxes and checked to
 * be empty or to equal the single expected text.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Command;
using Jalbevel;
using C1.Win.C1TrueDBGrid;
using Xunit;
using static Ui.Tests.Ui;

namespace Ui.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void OpensWithTheProductGridFormatted()
        {
            var boxes = Run(() =>
            {
                using (var form = OpenForm1())
                {
                    // The C1TrueDBGrid's first child control is a DataGridView, and the test reads
                    // rows and columns from it.
                    var grid = (DataGridView)Find<C1TrueDBGrid>(form, "c1TDBGProdInfo").Controls[0];
                    Assert.Equal(80, grid.Rows.Count);
                    Assert.Equal("Product Name", grid.Columns["ProdName"].HeaderText);
                    Assert.Equal("Motor Link #", grid.Columns["MtrLink"].HeaderText);
                    Assert.Equal("Selection ID", grid.Columns["AlphaId"].HeaderText);
                    Assert.False(grid.Columns["NumericId"].Visible);
                    Assert.True(Find<Panel>(form, "panInfo").Visible);
                }
            });
            Assert.Empty(boxes);
        }
    
        [Fact]
        public void ModelAndFrozenTypeSetTheSetPointRange()
        {
            Run(() =>
            {
                using (var form = OpenForm1())
                {
                    var model = Find<ComboBox>(form, "cboModel");
                    var setPoint = Find<NumericUpDown>(form, "nudSetPoint");
                    var keyPad = Find<CheckBox>(form, "chkKeyPad");
                    void Range(int min, int max, int value) =>
                        Assert.Equal(new decimal[] { min, max, value }, new[] { setPoint.Minimum, setPoint.Maximum, setPoint.Value });

                    // Freeze Fresh Vend gives -10 to 1 with value -1 and forces the key pad on and
                    // disabled. Slacked gives 10 to 26, Snack gives 60 to 75 and re-enables the
                    // key pad, and Food gives 40 to 59.
                    model.SelectedItem = "Freeze Fresh Vend";
                    Range(-10, 1, -1);
                    Assert.True(keyPad.Checked);
                    Assert.False(keyPad.Enabled);
                    Find<ComboBox>(form, "cboFrozenType").SelectedItem = "Slacked";
                    Range(10, 26, 26);
                    model.SelectedItem = "Snack";
                    Range(60, 75, 65);
                    Assert.True(keyPad.Enabled);
                    model.SelectedItem = "Food";
                    Range(40, 59, 40);
                }
            });
        }

        [Fact]
        public void AnOutbarCommandShowsItsPanelAloneAndIsTheOnlyOneChecked()
        {
            Run(() =>
            {
                using (var form = OpenForm1())
                {
                    var panels = Find<SplitContainer>(form, "splitContainer1").Panel2.Controls.OfType<Panel>();
                    // Gathers every non-null C1Command field of Form1, so the check below covers
                    // all outbar commands.
                    var commands = typeof(Form1).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(C1Command)).Select(f => (C1Command)f.GetValue(form)).Where(c => c != null);

                    ((Button)ByText(form, "Value Vend")).PerformClick();
                    ((Button)ByText(form, "Door Log")).PerformClick();
                    // After Value Vend and then Door Log, only panLog may be visible and only Door
                    // Log checked.
                    Assert.Equal(new[] { "panLog" }, panels.Where(p => p.Visible).Select(p => p.Name));
                    Assert.Equal(new[] { "Door Log" }, commands.Where(c => c.Checked).Select(c => c.Text));
                    Assert.Same(form.MyData.GetDoorLog(), Find<C1TrueDBGrid>(form, "c1TdbgLog").DataSource);
                }
            });
        }

        [Fact]
        public void APeriodShowsItsTableAndDayRowAndTakesATickedDay()
        {
            Run(() =>
            {
                using (var form = OpenForm1())
                {
                    ((Button)ByText(form, "Block Pricing")).PerformClick();
                    // Period 3's day row is index 2. The day is set before the radio button is
                    // pressed, so the checkbox must be loaded from the row.
                    form.MyData.GetBlockDowRow(2)["blTue"] = true;
                    Find<RadioButton>(form, "rbBP3").PerformClick();
                    Assert.Same(form.MyData.GetBlockProd(3), Find<C1TrueDBGrid>(form, "c1TDBGBlockInfo").DataSource);
                    Assert.True(Find<CheckBox>(form, "chkSbTue").Checked);
                    Find<CheckBox>(form, "chkSbFri").Checked = true;
                    Assert.True((bool)form.MyData.GetBlockDowRow(2)["blFri"]);
                    // Row 0 staying false shows that ticking the box writes only to the chosen
                    // period's row.
                    Assert.False((bool)form.MyData.GetBlockDowRow(0)["blFri"]);
                }
            });
        }

        /// <summary>
        /// Goes through begin edit, formatted value and end edit, so the change is committed as a
        /// user edit would be.
        /// </summary>
        static void Tick(DataGridView grid, int row, int col, bool value = true)
        {
            grid.CurrentCell = grid[col, row];
            grid.BeginEdit(false);
            ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = value;
            grid.EndEdit();
        }

        [Fact]
        public void ValueVendTakesTwoProductsAndRefusesAThird()
        {
            bool third = true;
            var boxes = Run(() =>
            {
                using (var form = OpenForm1())
                {
                    ((Button)ByText(form, "Value Vend")).PerformClick();
                    var groups = (DataGridView)Find<C1TrueDBGrid>(form, "c1TDBGValueVend").Controls[0];
                    groups.CurrentCell = groups[0, 2];
                    // The Invoke below returns only after the dialog closes, so a WinForms timer
                    // finds the dialog from the message loop and drives it.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<frmValueVend>().FirstOrDefault();
                        if (dialog == null) return;
                        timer.Stop();
                        var products = (DataGridView)Find<C1TrueDBGrid>(dialog, "c1TDBGProdPair").Controls[0];
                        // Ticks three product rows. The third tick is refused and its cell stays
                        // false, and that is where the single expected text in boxes comes from.
                        Tick(products, 0, 4);
                        Tick(products, 3, 5);
                        Tick(products, 6, 6);
                        third = (bool)products[6, 6].Value;
                        // Unticking the first frees its slot for the next tick; the second stays.
                        Tick(products, 0, 4, false);
                        Tick(products, 6, 6);
                        Find<Button>(dialog, "btnApply").PerformClick();
                    };
                    timer.Start();
                    groups.GetType().GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(groups, new object[] { System.EventArgs.Empty });
                    timer.Dispose();
                    var row = form.MyData.GetVVData().Rows[2];
                    // Group row 2 holds the two kept products; row 0 keeps its 255.
                    Assert.Equal(new object[] { 63, 32 }, new[] { row["Prod1Idx"], row["Prod2Idx"] });
                    Assert.Equal(255, form.MyData.GetVVData().Rows[0]["Prod1Idx"]);
                }
            });
            Assert.False(third);
            Assert.Equal(new[] { "Value Vend Assigment" }, boxes);
        }

        [Fact]
        public void ReadAuditOnAMissingPortSaysSoAndGivesTheToolbarBack()
        {
            Run(() =>
            {
                using (var form = OpenForm1())
                {
                    // No COM77 port exists, so Read Audit must fail, report it in the status bar
                    // and leave the toolbar enabled.
                    Find<NumericUpDown>(form, "nudCommPort").Value = 77;
                    var toolStrip = Find<ToolStrip>(form, "toolStrip1");
                    toolStrip.Items["tsbtnReadAudit"].PerformClick();
                    Assert.Equal("Can't open COM77", Find<StatusStrip>(form, "statusStrip1").Items["sbPanel1"].Text);
                    Assert.True(toolStrip.Enabled);
                }
            });
        }
    }
}
