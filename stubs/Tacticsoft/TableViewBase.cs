// Stand-in for Tacticsoft's TableView (TableViewBase): asks its data source for the row count, sizes and cells and keeps
// the cells as children of the scroll content, top down in row order. Nothing is drawn here, so every row counts as in
// view; the row heights give the content its length. Cells of a reload go to a hidden pool and come back through GetReusableCell.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tacticsoft
{
    public class TableViewBase : MonoBehaviour
    {
        private readonly Dictionary<int, TableViewCell> _visibleCells = new Dictionary<int, TableViewCell>();
        private readonly Dictionary<string, List<TableViewCell>> _reusableCells = new Dictionary<string, List<TableViewCell>>();
        private ITableViewDataSource _dataSource;
        private TableViewScrollRect _scrollRect;
        private Transform _reusableCellContainer;
        private float _contentLength;

        public ITableViewDataSource dataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                // Setting the data source reloads at once here and scrolls back to the top, while
                // Tacticsoft's TableView only marks a reload that it runs in its next update.
                ReloadData(true);
            }
        }

        public CellRange visibleCellRange { get; private set; }

        public TableViewScrollRect ScrollRect
        {
            get
            {
                if (_scrollRect == null)
                {
                    _scrollRect = GetComponent<TableViewScrollRect>() ?? gameObject.AddComponent<TableViewScrollRect>();
                }

                if (_scrollRect.content == null)
                {
                    var content = new GameObject("Content");
                    content.transform.SetParent(transform, false);
                    _scrollRect.content = (RectTransform)content.transform;
                }

                return _scrollRect;
            }
        }

        public void ReloadData(bool resetScrollPosition)
        {
            foreach (var cell in _visibleCells.Values)
            {
                StoreReusableCell(cell);
            }

            _visibleCells.Clear();
            visibleCellRange = new CellRange(0, 0);
            var content = ScrollRect.content;
            var rowCount = _dataSource == null ? 0 : _dataSource.GetNumberOfCellsForTableView(this);
            var rowStarts = new float[rowCount];
            _contentLength = 0f;
            for (var row = 0; row < rowCount; row++)
            {
                var size = _dataSource.GetSizeForCellInTableView(this, row);
                rowStarts[row] = _contentLength;
                _contentLength += size.y;
            }

            content.sizeDelta = new Vector2(content.sizeDelta.x, _contentLength);
            for (var row = 0; row < rowCount; row++)
            {
                var cell = _dataSource.GetCellForIndexInTableView(this, row);
                if (cell == null)
                {
                    break;
                }

                cell.transform.SetParent(content, false);
                cell.transform.SetAsLastSibling();
                var cellRect = cell.transform as RectTransform;
                if (cellRect != null)
                {
                    cellRect.anchoredPosition = new Vector2(0f, -rowStarts[row]);
                }

                _visibleCells[row] = cell;
                visibleCellRange = new CellRange(0, row + 1);
            }

            if (resetScrollPosition)
            {
                ScrollRect.normalizedPosition = new Vector2(ScrollRect.normalizedPosition.x, 1f);
            }
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            List<TableViewCell> cells;
            if (!_reusableCells.TryGetValue(reuseIdentifier, out cells))
            {
                return null;
            }

            cells.RemoveAll(c => c == null);
            if (cells.Count == 0)
            {
                return null;
            }

            var cell = cells[cells.Count - 1];
            cells.RemoveAt(cells.Count - 1);
            return cell;
        }

        public TableViewCell GetCellAtIndex(int row)
        {
            TableViewCell cell;
            return _visibleCells.TryGetValue(row, out cell) ? cell : null;
        }

        public bool IsContentExceedingTableSize(Vector2 tableSize)
        {
            return _contentLength > tableSize.y;
        }

        private void StoreReusableCell(TableViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            if (_reusableCellContainer == null)
            {
                var container = new GameObject("ReusableCells");
                container.transform.SetParent(transform, false);
                container.SetActive(false);
                _reusableCellContainer = container.transform;
            }

            cell.transform.SetParent(_reusableCellContainer, false);
            List<TableViewCell> cells;
            if (!_reusableCells.TryGetValue(cell.reuseIdentifier, out cells))
            {
                cells = new List<TableViewCell>();
                _reusableCells[cell.reuseIdentifier] = cells;
            }

            cells.Add(cell);
        }
    }

    // The rows in view: from the first, that many.
    public struct CellRange
    {
        public int from;
        public int count;

        public CellRange(int from, int count)
        {
            this.from = from;
            this.count = count;
        }
    }

    // The table's scroll rect, with the two switches the game's tables set.
    public class TableViewScrollRect : ScrollRect
    {
        public bool Interactable { get; set; } = true;

        public bool IsScrollableDrag { get; set; } = true;
    }
}
