/*
 * Event data carrying a Cell; the public setter allows the cell to be reassigned after
 * construction.
 */
using System;
using System.ComponentModel.Design;

namespace Vellelor.Palettes
{
    public class CellEventArgs : EventArgs
    {
        private Cell cell;

        public CellEventArgs(Cell cell)
        {
            this.cell = cell;
        }

        public Cell Cell
        {
            get { return cell; }
            set { cell = value; }
        }
    }
}
