// Stand-in for Tacticsoft's ITableViewDataSource: what a table view asks its data source for.
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfCellsForTableView(TableViewBase tableView);

        Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index);

        TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index);
    }
}
