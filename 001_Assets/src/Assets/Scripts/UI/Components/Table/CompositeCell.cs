/*
 * Table view cell that holds several TableCell entries in one array.
 */
namespace PokerKO.UI.Components.Table
{
    using Tacticsoft;

    public abstract class CompositeCell : TableViewCell
    {
        public TableCell[] CellArr;
    }
}
