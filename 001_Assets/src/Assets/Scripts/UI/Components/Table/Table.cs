/*
 * Drives a recycling table view as its data source. Each row is a composite cell holding a fixed
 * number of item cells, filled from a TableModel whose VirtualDataProvider supplies item models by
 * flat index. Applying a model waits for a short timed command. After that the table subscribes
 * ReloadTable to the provider's DataUpdated event, builds a hidden sample cell to measure row
 * size, and only then registers itself as the view's data source. Scrolling and each cell request
 * re-run alpha fading against the four fading indicators and refresh the arrows and whether the
 * scroll rect is interactable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PokerKO.UI.Components.Table
{
    public class Table : MGComponentWithModel<TableModel>, ITableViewDataSource
    {
        /// <summary>
        /// Raised from GetCellForIndexInTableView with the active item cells of each row handed to
        /// the view; the sequence is lazy, so it is evaluated only when the subscriber enumerates
        /// it.
        /// </summary>
        public event Action<IEnumerable<TableCell>> CellsBecameVisible;

        [SerializeField] private TableViewBase _view;
        [SerializeField] private GameObject _leftSignalArrow;
        [SerializeField] private GameObject _rightSignalArrow;
        [SerializeField] private TableFadingView _tableFadingView;

        /// <summary>
        /// Hidden instance of the composite cell prefab, kept under the table only to read its rect
        /// size; it is recreated for each applied model and destroyed on release.
        /// </summary>
        private RectTransform _cellSizeIndicator;

        public TableViewBase View
        {
            get { return _view; }
        }

        public bool LeftArrowVisible
        {
            // True when rows before the first visible one exist, so there is content to scroll
            // back to.
            get { return View.visibleCellRange.from > 0; }
        }

        public bool RightArrowVisible
        {
            get
            {
                // Example: from 2 and count 4 give a last visible row of 5; with 8 rows, 5 < 7, so
                // the right arrow shows.
                var lastVisibleIndex = View.visibleCellRange.from + View.visibleCellRange.count - 1;
                return lastVisibleIndex < Model.CellQuantity - 1;
            }
        }

        private bool ScrollEnabled
        {
            get
            {
                // Without a RectTransform there is no size to compare against, so scrolling is
                // reported as disabled.
                var tableRect = transform as RectTransform;
                if (tableRect == null)
                {
                    return false;
                }

                return View.IsContentExceedingTableSize(tableRect.rect.size);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            View.ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        protected override void OnApplyModel(TableModel model)
        {
            base.OnApplyModel(model);
            if (model == null)
            {
                // Clearing the data source on a null model stops the view asking this table for
                // cells.
                View.dataSource = null;
                return;
            }

            // The model is not applied at once; the data source is wired up only after the timed
            // command's token responds.
            const float delay = 0.05f;
            CommandToken timeCommand = gameObject.ExecuteOn<TimeCommand>(delay);
            timeCommand.AsyncToken.AddResponder(
                new Responder<StateCommand>(delegate(StateCommand c) { ApplyModelToDataSource(model); }));
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.dataSource = null;
            if (Model != null)
            {
                // Unsubscribes from the current model's provider so a released table no longer
                // reloads on data updates.
                Model.DataProvider.DataUpdated -= ReloadTable;
            }

            View.ScrollRect.onValueChanged.RemoveListener(OnScrollValueChanged);
            if (null != _cellSizeIndicator)
            {
                Destroy(_cellSizeIndicator.gameObject);
            }
        }

        protected override void OnModelChanged(TableModel model)
        {
        }

        #region ITableViewDataSource

        public int GetNumberOfCellsForTableView(TableViewBase tableView)
        {
            // Zero rows until a model is present.
            return Model == null ? 0 : Model.CellQuantity;
        }

        public Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            // Every row gets the sample cell's size; before the sample exists the view gets a 1x1
            // size.
            return null == _cellSizeIndicator ? Vector2.one : _cellSizeIndicator.rect.size;
        }

        public TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            // Reusable cells are looked up by the composite cell type's name, falling back to a
            // fresh prefab instance of that type.
            var cell = tableView.GetReusableCell(Model.CompositeCellType.Name) as CompositeCell
                       ?? PrefabFactory.CreateInstance(Model.CompositeCellType) as CompositeCell;

            // The prefab's item slot count must equal ItemsPerCompositeCell, or the row cannot be
            // mapped to flat item indexes; in that case it logs and returns null.
            if (cell.CellArr.Length != Model.ItemsPerCompositeCell)
            {
                MonoLog.LogError("Mismatching number of columns/rows in TableModel and CompositeCell");
                return null;
            }

            for (var j = 0; j < Model.ItemsPerCompositeCell; j++)
            {
                // Flat item index of slot j in this row. Example: 3 items per row and 10 items in
                // total give 4 rows; row 3 maps to 9, 10 and 11, and the slots for 10 and 11 are
                // hidden by the check below.
                var relativeIndex = Model.ItemsPerCompositeCell * index + j;

                // Hide cells outside of the list
                if (relativeIndex >= Model.DataProvider.TotalItemsQuantity)
                {
                    cell.CellArr[j].gameObject.SetActive(false);
                    continue;
                }

                var model = Model.GetElement(relativeIndex);
                // Alpha is reset to opaque because a recycled cell may still carry the fade from
                // its previous position.
                cell.CellArr[j].SetAlpha(1);
                cell.CellArr[j].gameObject.SetActive(true);
                cell.CellArr[j].Model = model;
            }

            var cells = cell.CellArr.Where(c => c.gameObject.activeSelf);
            if (null != CellsBecameVisible)
            {
                CellsBecameVisible(cells);
            }

            // Fading is recomputed after the same short delay rather than now, since this cell is
            // only handed to the view when the method returns.
            View.ScrollRect.Interactable = ScrollEnabled;
            const float delay = 0.05f;
            var timeCommand = gameObject.ExecuteOn<TimeCommand>(delay);
            timeCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c => SetAlphaForCells()));

            return cell;
        }

        #endregion

        public void ReloadTable(VirtualDataProvider dataProvider = null)
        {
            // Reloads only once ApplyModelToDataSource has run; the provider argument passed by
            // DataUpdated is not used.
            if (Model != null && View.dataSource != null)
            {
                View.ScrollRect.Interactable = ScrollEnabled;
                View.ReloadData(false);
            }
        }

        public void Hide()
        {
            if (null != _leftSignalArrow)
            {
                _leftSignalArrow.SetActive(false);
            }

            if (null != _rightSignalArrow)
            {
                _rightSignalArrow.SetActive(false);
            }

            Model = null;
        }

        public List<TableCell> GetVisibleViewsList()
        {
            var viewList = new List<TableCell>();
            // Walks the visible row range and collects each active item cell, so slots hidden past
            // the end of the data are left out.
            var upperBound = View.visibleCellRange.from + View.visibleCellRange.count;

            for (var i = View.visibleCellRange.from; i < upperBound; i++)
            {
                // Every visible row must be a CompositeCell; the cast throws otherwise.
                var compositeCell = (CompositeCell) View.GetCellAtIndex(i);
                viewList.AddRange(compositeCell.CellArr.Where(item => item.gameObject.activeSelf));
            }

            return viewList;
        }

        private void ApplyModelToDataSource(TableModel model)
        {
            // Removing before adding keeps exactly one subscription when the same provider is
            // applied more than once.
            model.DataProvider.DataUpdated -= ReloadTable;
            model.DataProvider.DataUpdated += ReloadTable;

            if (null != _cellSizeIndicator)
            {
                Destroy(_cellSizeIndicator.gameObject);
            }

            // The sample is a separate instance made only for measuring; it is deactivated so it
            // never renders, and it is parented without keeping its world position so its rect
            // resolves in the table's space.
            var cellSample = PrefabFactory.CreateInstance(model.CompositeCellType);
            _cellSizeIndicator = cellSample.transform as RectTransform;
            _cellSizeIndicator.SetParent(transform, false);

            _cellSizeIndicator.gameObject.SetActive(false);
            View.ScrollRect.Interactable = ScrollEnabled;
            // Assigning the data source last means the view asks for row count and sizes only
            // after the sample cell exists.
            View.dataSource = this;
        }

        private void OnScrollValueChanged(Vector2 arg0)
        {
            // With no rows there is nothing to fade and no arrow to update.
            if (GetNumberOfCellsForTableView(View) == 0)
            {
                return;
            }

            SetAlphaForCells();

            if (null != _leftSignalArrow)
            {
                _leftSignalArrow.SetActive(LeftArrowVisible);
            }

            if (null != _rightSignalArrow)
            {
                _rightSignalArrow.SetActive(RightArrowVisible);
            }
        }

        private void SetAlphaForCell(TableCell cell, FadingIndicator fadingIndicator)
        {
            if (!fadingIndicator.IsImplemented)
            {
                return;
            }

            var totalDistanceToBorder = fadingIndicator.GetTotalDistanceToBorder();
            var distanceToFadingStart = fadingIndicator.GetItemDistanceToFadingStart(cell.FadingCenter.position);
            var distanceToBorder = fadingIndicator.GetItemDistanceToBorder(cell.FadingCenter.position);
            // Only items whose signed distance to the fading start is negative are faded. Alpha is
            // the item's distance to the border over the whole band, so 40 of 100 units gives 0.4;
            // an item at or past the border gets 0.
            if (distanceToFadingStart < 0)
            {
                var alpha = distanceToBorder > 0
                    ? Math.Abs(distanceToBorder) / Math.Abs(totalDistanceToBorder)
                    : 0;
                cell.SetAlpha(alpha);
            }
        }

        private void SetAlphaForCells()
        {
            View.ScrollRect.Interactable = ScrollEnabled;
            var visibleCells = GetVisibleViewsList();
            foreach (var cell in visibleCells)
            {
                // Each item starts opaque, then each of the four indicators may overwrite its
                // alpha; when more than one applies, the last one called decides.
                cell.SetAlpha(1);
                SetAlphaForCell(cell, _tableFadingView.Left);
                SetAlphaForCell(cell, _tableFadingView.Right);
                SetAlphaForCell(cell, _tableFadingView.Top);
                SetAlphaForCell(cell, _tableFadingView.Bot);
            }
        }
    }
}
