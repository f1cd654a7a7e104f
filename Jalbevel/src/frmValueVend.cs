/*
 * A dialog that lets the user pick up to two products for the current row of the owner's
 * value-vend grid and writes the choice back. Products appear as boolean cells, and a product
 * index is the grid row times ten plus the cell's column position; an index of 80 or more means no
 * product. Load reads the owner's two indices and ticks their cells. BeforeColUpdate keeps the
 * number of picks at two or fewer and fills or clears the two slots as cells change. Apply copies
 * both slots and a checked discount back to the owner's current row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Jalbevel
{
    public partial class frmValueVend : Form
    {
        /// <summary>
        /// Created first in Load so that the catch blocks can report errors through it.
        /// </summary>
        private clsGp MyGp;
        private Form1 frmOwner;
        /// <summary>
        /// Selected product indices. 0xff marks an empty slot, and any value of 80 or more counts
        /// as empty.
        /// </summary>
        private int iProd1Sel;
        private int iProd2Sel;
        private int iBookMark;
        /// <summary>
        /// Number of filled slots, kept between 0 and 2 by BeforeColUpdate.
        /// </summary>
        private int iProdCnt;
        private DataTable dtMPSel;
		/// <summary>
		/// Upper limit for the owner's Discount value, checked in btnApply_Click.
		/// </summary>
		private float MAX_PRICE = 655.34f;

        public frmValueVend()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs frmOwner set and the grid already bound, because it reads the keypad check box and
        /// looks columns up by name. RowId is hidden, and NumericId or AlphaId is styled as the row
        /// label depending on the keypad setting. Columns from index 3 onward take their caption
        /// from the last character of their data field; for example, a field "blCol4" is captioned
        /// "4".
        /// </summary>
        private void FormatGrid()
        {
            try
            {
                Font CaptionFont;
                Font fNew;
                C1.Win.C1TrueDBGrid.C1DisplayColumn dc;
                CaptionFont = new Font(c1TDBGProdPair.CaptionStyle.Font.Name, 18);

                c1TDBGProdPair.CaptionHeight = 34;
                c1TDBGProdPair.Splits[0].ColumnCaptionHeight = 34;
                c1TDBGProdPair.CaptionStyle.Font = CaptionFont;
                c1TDBGProdPair.CaptionStyle.BackColor = Color.SteelBlue;
                c1TDBGProdPair.CaptionStyle.BackColor2 = Color.LightSkyBlue;
                c1TDBGProdPair.CaptionStyle.GradientMode = C1.Win.C1TrueDBGrid.GradientModeEnum.ForwardDiagonal;
                c1TDBGProdPair.Splits[0].DisplayColumns["RowId"].Visible = false;
                c1TDBGProdPair.Splits[0].DisplayColumns["RowId"].AllowFocus = false;
                c1TDBGProdPair.Splits[0].DisplayColumns["RowId"].AllowSizing = false;
                c1TDBGProdPair.Columns["NumericId"].Caption = "Row";
                c1TDBGProdPair.Columns["AlphaId"].Caption = "Row";
                if (frmOwner.chkKeyPad.Checked)
                {
                    dc = c1TDBGProdPair.Splits[0].DisplayColumns["NumericId"];
                }
                else
                {
                    dc = c1TDBGProdPair.Splits[0].DisplayColumns["AlphaId"];
                }

                dc.Style.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;
                dc.Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                dc.Style.BackColor = Color.LightGray;
                dc.AutoSize();
                dc.AllowSizing = false;

                fNew = new Font(c1TDBGProdPair.HeadingStyle.Font.Name, 12);
                for (int i = 3; i < c1TDBGProdPair.Splits[0].DisplayColumns.Count; i++)
                {
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].HeadingStyle.Font = fNew;
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].Style.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].AutoSize();
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].DataColumn.Caption = c1TDBGProdPair.Splits[0].DisplayColumns[i].DataColumn.DataField.Substring(c1TDBGProdPair.Splits[0].DisplayColumns[i].DataColumn.DataField.Length - 1);
                    c1TDBGProdPair.Splits[0].DisplayColumns[i].AllowSizing = false;
                }
                MyGp.AdjustGridDisplay(c1TDBGProdPair, frmOwner.chkKeyPad.Checked);
                MyGp.AdjustGridNumbering(c1TDBGProdPair, frmOwner.chkKeyPad.Checked);
            }
            catch (System.SystemException ex)
            {
                MyGp.ShowEx("FormatGrid", ex.Message);
            }
        }

        private void frmValueVend_Load(object sender, EventArgs e)
        {
            try
            {
                MyGp = new clsGp();
                // The owner must be a Form1; if it is not, the cast fails and the error is caught
                // and reported through MyGp.
                frmOwner = (Form1)this.Owner;
                iProdCnt = 0;

                //Get Product Select From DB and bind to Grid
                frmOwner.MyData.FillVVProdSel();
                dtMPSel = frmOwner.MyData.GetVVProdSel();
                c1TDBGProdPair.DataSource = dtMPSel;
                FormatGrid();


                // The owner's current row supplies the two indices being edited, and
                // btnApply_Click later writes to that same current row.
                iBookMark = frmOwner.c1TDBGValueVend.Bookmark;
                iProd1Sel = (int)frmOwner.c1TDBGValueVend.Columns["Prod1Idx"].CellValue(iBookMark);
                iProd2Sel = (int)frmOwner.c1TDBGValueVend.Columns["Prod2Idx"].CellValue(iBookMark);

                // Example: index 23 moves to row 2 and ticks column "blCol4", and the tick counts
                // toward iProdCnt.
                if (iProd1Sel < 80)
                {
                    iProdCnt++;
                    c1TDBGProdPair.Bookmark = iProd1Sel / 10;
                    int icol = (iProd1Sel % 10) + 1;
                    c1TDBGProdPair.Columns["blCol" + icol.ToString().Trim()].Value = true;
                    c1TDBGProdPair.Update();
                }
                if (iProd2Sel < 80)
                {
                    iProdCnt++;
                    c1TDBGProdPair.Bookmark = iProd2Sel / 10;
                    int icol = (iProd2Sel % 10) + 1;
                    c1TDBGProdPair.Columns["blCol" + icol.ToString().Trim()].Value = true;
                    c1TDBGProdPair.Update();
                }
            }
            catch (System.SystemException ex)
            {
                MyGp.ShowEx("frmValueVend_Load", ex.Message);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            c1TDBGProdPair.Update();
            frmOwner.c1TDBGValueVend.Columns["Prod1Idx"].Value = iProd1Sel;
            frmOwner.c1TDBGValueVend.Columns["Prod2Idx"].Value = iProd2Sel;

            // A Discount of zero or above MAX_PRICE is replaced with 655.34.
            if ((float)frmOwner.c1TDBGValueVend.Columns["Discount"].Value == 0 || (float)frmOwner.c1TDBGValueVend.Columns["Discount"].Value > MAX_PRICE)
            {
                frmOwner.c1TDBGValueVend.Columns["Discount"].Value = 655.34;
            }

            this.Close();
        }

        /// <summary>
        /// Moves the current row one step away and back, with row 9 stepping up and any other row
        /// stepping down, so it ends on the row it started on.
        /// </summary>
        private void c1TDBGProdPair_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            int iBookMark = c1TDBGProdPair.Bookmark;
            switch (c1TDBGProdPair.Bookmark)
            {
                case 9:
                    c1TDBGProdPair.Bookmark = c1TDBGProdPair.Bookmark - 1;
                    break;
                default:
                    c1TDBGProdPair.Bookmark = c1TDBGProdPair.Bookmark + 1;
                    break;
            }
            c1TDBGProdPair.Bookmark = iBookMark;
        }

        private void c1TDBGProdPair_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            try
            {
                int iSel;
                // Uses the same formula that Load inverts: row times ten plus the column position
                // counted from index 3, so column index 6 on row 2 gives 23.
                iSel = c1TDBGProdPair.Bookmark * 10 + (e.ColIndex - 3);
                if ((bool)e.OldValue == true)
                {
                    //Unselecting the Product
                    iProdCnt--;
                    // If the cleared cell is not slot 1, it is taken to be slot 2.
                    if (iProd1Sel == iSel)
                    {
                        iProd1Sel = 0xff;
                    }
                    else
                    {
                        iProd2Sel = 0xff;
                    }
                }
                else
                {
                    //Selecting Product
                    if (iProdCnt < 2)
                    {
                        iProdCnt++;
                        // The free slot is filled: iProd1Sel while it holds no product, else
                        // iProd2Sel.
                        switch ((iProd1Sel < 80) ? 2 : 1)
                        {
                            case 1:
                                iProd1Sel = c1TDBGProdPair.Bookmark * 10 + (e.ColIndex - 3);
                                break;
                            case 2:
                                iProd2Sel = c1TDBGProdPair.Bookmark * 10 + (e.ColIndex - 3);
                                break;
                        }
                    }
                    else
                    {
                        // A third pick is refused, and setting e.Cancel keeps the cell unchanged.
                        MyGp.ShowEx("Value Vend Assigment", "Two Products Already selected in Motor Pairing...");
                        e.Cancel = true;
                    }
                }
            }
            catch (System.SystemException ex)
            {
                MyGp.ShowEx("tdbgProd2_BeforeColUpdate", ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
