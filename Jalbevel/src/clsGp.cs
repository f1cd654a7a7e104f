using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace Jalbevel
{
    /// <summary>
    /// General purpose helpers shared by the forms.
    /// </summary>
    class clsGp
    {
        /// <summary>
        /// Shows an error message captioned with the place it came from.
        /// </summary>
        public void ShowEx(string sWhere, string sMsg)
        {
            MessageBox.Show(sMsg, sWhere, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// A keypad machine shows the numeric ids, any other the alpha ids.
        /// </summary>
        public void AdjustGridDisplay(C1TrueDBGrid grid, bool blKeyPad)
        {
            grid.Splits[0].DisplayColumns["NumericId"].Visible = blKeyPad;
            grid.Splits[0].DisplayColumns["AlphaId"].Visible = !blKeyPad;
        }

        /// <summary>
        /// Captions of the selection columns, from display column 3: "0".."9" on a keypad machine,
        /// else "1".."9", "0".
        /// </summary>
        public void AdjustGridNumbering(C1TrueDBGrid grid, bool blKeyPad)
        {
            for (int i = 3; i < grid.Splits[0].DisplayColumns.Count; i++)
            {
                int iNum = blKeyPad ? i - 3 : (i - 2) % 10;
                grid.Splits[0].DisplayColumns[i].DataColumn.Caption = iNum.ToString();
            }
        }
    }
}
