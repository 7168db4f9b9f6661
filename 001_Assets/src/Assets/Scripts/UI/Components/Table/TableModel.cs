/*
 * Fixed description of a table: the data provider, how many items share one composite row, and
 * which prefab type builds a row, plus the row count and item lookup derived from them.
 */
using System;

namespace PokerKO.UI.Components.Table
{
    public sealed class TableModel : SyroLio.Core.Observable
    {
        public readonly VirtualDataProvider DataProvider;
        public readonly int ItemsPerCompositeCell;
        public readonly Type CompositeCellType;

        public TableModel(VirtualDataProvider dataProvider, int itemsPerCompositeCell, Type compositeCellType)
        {
            DataProvider = dataProvider;
            ItemsPerCompositeCell = itemsPerCompositeCell;
            CompositeCellType = compositeCellType;
        }

        public int CellQuantity
        {
            get
            {
                // Map total quantity of cells to visible ones
                return (int) Math.Ceiling((float) DataProvider.TotalItemsQuantity / ItemsPerCompositeCell);
            }
        }

        public TableCellModel GetElement(int index)
        {
            // Takes a flat item index, not a row index.
            return DataProvider.GetCellModel(index);
        }
    }
}
