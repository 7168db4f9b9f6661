/*
 * Caches item cell models for a virtualized table by flat index and loads them a page at a time.
 * On a cache miss, GetCellModel trims the oldest entries, adds empty containers for a page around
 * the requested index, and asks the subclass to load from the page start. The subclass reports
 * back through OnLoadCompleted, which fills those containers, or rebuilds the whole cache when the
 * total item count changed. Removal also goes through the subclass: data receiving is off until
 * OnElementsRemoved shifts the remaining indexes and raises DataUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.UI.Components.Table
{
    /// <summary>
    /// Pairs a model with its current flat index; the index is mutable because it shifts down when
    /// earlier items are removed.
    /// </summary>
    public sealed class CellModelContainer
    {
        public readonly TableCellModel Model;

        public int Index;

        public CellModelContainer(TableCellModel model, int index)
        {
            Model = model;
            Index = index;
        }
    }


    public abstract class VirtualDataProvider
    {
        public event Action<VirtualDataProvider> DataUpdated;

        public int PageSize
        {
            get { return _pageSize; }
        }

        public virtual int TotalItemsQuantity
        {
            get { return TotalProvidableItemsQuantity; }
        }

        /// <summary>
        /// Item count the provider currently reports; it changes when a load brings a different
        /// total and drops with removals.
        /// </summary>
        protected int TotalProvidableItemsQuantity { get; set; }

        /// <summary>
        /// While false, lookups return new uncached empty models and load results are ignored;
        /// RemoveElements turns it off and OnElementsRemoved turns it back on.
        /// </summary>
        protected bool IsReceveingNewData { get; private set; }

        protected readonly List<CellModelContainer> _cellModelContainers = new List<CellModelContainer>();
        protected readonly Type _tableCellModelType;

        private readonly int _pageSize;
        private readonly int _cacheSize;

        protected abstract void RemoveElements(int[] removalIndexArray);

        protected abstract void LoadElements(int startIndex);

        protected VirtualDataProvider(
            int totalItemQuantity, int loadableCompositeCellQuantity,
            int compositeCellCacheSize, int itemsPerCompositeCell,
            Type tableCellModelType)
        {
            TotalProvidableItemsQuantity = totalItemQuantity;
            // Both sizes are given in composite rows and stored in items. Example: 5 loadable rows
            // of 3 items give a page of 15 items.
            _pageSize = loadableCompositeCellQuantity * itemsPerCompositeCell;
            _cacheSize = compositeCellCacheSize * itemsPerCompositeCell;
            _tableCellModelType = tableCellModelType;
            IsReceveingNewData = true;
        }

        public void SetDataReceivingState(bool isReceivingNewData)
        {
            IsReceveingNewData = isReceivingNewData;
        }

        public int GetElementIndex(TableCellModel model)
        {
            // The model must be in the cache; First throws when it is not.
            var modelContainer = _cellModelContainers.First(c => c.Model == model);
            return modelContainer.Index;
        }

        public virtual TableCellModel GetCellModel(int index)
        {
            if (!IsReceveingNewData)
            {
                // While receiving is off, a new unloaded model of the configured type is returned
                // and not cached.
                return (TableCellModel) Activator.CreateInstance(_tableCellModelType);
            }

            if (_cellModelContainers.Any(ci => ci.Index == index))
            {
                return _cellModelContainers.First(ci => ci.Index == index).Model;
            }

            // Trimming happens before the new page is added, so after adding the page the cache
            // can exceed its limit until the next miss.
            TrimExcessiveCache();

            int startIndex;
            // The upper bound is the last valid index, kept at 0 for an empty list.
            CreateContainersRangeForIndex(index, 0, Math.Max(0, TotalProvidableItemsQuantity - 1), out startIndex);

            LoadElements(startIndex);
            var modelContainer = _cellModelContainers.FirstOrDefault(ci => ci.Index == index);
            // If loading left no container for this index, for example when it lies outside the
            // range created above, an unloaded model is returned instead.
            var model = null != modelContainer ? modelContainer.Model : (TableCellModel) Activator.CreateInstance(_tableCellModelType);
            return model;
        }

        public void RemoveElements(IEnumerable<TableCellModel> elementsToRemove)
        {
            var removalIndexArray = _cellModelContainers
                .Where(ci => elementsToRemove.Any(e => e == ci.Model)).Select(c => c.Index).ToArray();

            // When none of the given models is cached, the whole cache is dropped and listeners
            // are told to reload; nothing is removed.
            if (0 == removalIndexArray.Length)
            {
                ClearCache();
                return;
            }

            // Receiving stays off until OnElementsRemoved runs, so lookups during removal neither
            // cache nor load.
            SetDataReceivingState(false);
            RemoveElements(removalIndexArray);
        }

        public void RemoveElement(TableCellModel element)
        {
            RemoveElements(new List<TableCellModel> {element});
        }

        public void ClearCache()
        {
            _cellModelContainers.Clear();
            DataUpdated.SafeInvoke(this);
        }

        protected void OnLoadCompleted(int totalItemQuantity, Dictionary<int, object[]> modelDataDictionary)
        {
            if (!IsReceveingNewData)
            {
                return;
            }

            // A different total means cached indexes no longer line up, so the cache is rebuilt
            // only from the delivered data and listeners reload. Otherwise only indexes already
            // cached are filled, and no event is raised.
            if (TotalProvidableItemsQuantity != totalItemQuantity) // if the cache was cleared
            {
                _cellModelContainers.Clear();
                TotalProvidableItemsQuantity = totalItemQuantity;
                foreach (var item in modelDataDictionary)
                {
                    var container = new CellModelContainer((TableCellModel) Activator.CreateInstance(_tableCellModelType),
                        item.Key);
                    container.Model.LoadModelData(item.Value);
                    container.Model.SetChanged();
                    _cellModelContainers.Add(container);
                }

                DataUpdated.SafeInvoke(this);
            }
            else
            {
                foreach (var item in modelDataDictionary)
                {
                    // Data for indexes that were trimmed or never requested is dropped.
                    if (!_cellModelContainers.Any(ci => ci.Index == item.Key))
                    {
                        continue;
                    }

                    var index = _cellModelContainers.FindIndex(
                        (ci) => ci.Index == item.Key);

                    _cellModelContainers[index].Model.LoadModelData(item.Value);
                    _cellModelContainers[index].Model.SetChanged();
                }
            }
        }

        protected void OnElementsRemoved(int[] removalIndexes)
        {
            SetDataReceivingState(true);

            // The total shrinks by the number of removal indexes, whether or not those indexes
            // were cached.
            TotalProvidableItemsQuantity -= removalIndexes.Length;
            var removedContainers = _cellModelContainers.Where(c => removalIndexes.Any(i => i == c.Index))
                .OrderByDescending(c => c.Index).ToList();
            for (var i = 0; i < removedContainers.Count; i++)
            {
                _cellModelContainers.Remove(removedContainers[i]);
                AdjustContainerIndexes(removedContainers[i].Index);
            }

            DataUpdated.SafeInvoke(this);
        }

        protected void CreateContainersRangeForIndex(int index, int minIndex, int maxIndex, out int startIndex)
        {
            // Load elements that are located around the requested index
            startIndex = Math.Max(minIndex, index - _pageSize / 2);
            var endIndex = Math.Min(index + _pageSize / 2, maxIndex);

            var loadableElemQuantity = endIndex - startIndex;

            for (var i = 0; i <= loadableElemQuantity; i++)
            {
                var newModelIndex = startIndex + i;
                // Indexes already cached keep their containers and models.
                if (_cellModelContainers.All(ci => ci.Index != newModelIndex))
                {
                    _cellModelContainers.Add(
                        new CellModelContainer((TableCellModel) Activator.CreateInstance(_tableCellModelType),
                            newModelIndex));
                }
            }

            // When the index lies past maxIndex the range is empty, so no containers are added and
            // loading starts from 0; for example index 105 with page 10 and max 99 gives start 100
            // and end 99.
            if (startIndex > endIndex)
            {
                startIndex = 0;
            }
        }

        protected void AdjustContainerIndexes(int removedIndex)
        {
            foreach (var c in _cellModelContainers.Where(c => c.Index > removedIndex))
            {
                c.Index--;
            }
        }

        private void TrimExcessiveCache()
        {
            // Removes from the front of the list, where the earliest added containers sit.
            // Example: a limit of 30 with 36 cached removes 6.
            var excess = Math.Max(0, _cellModelContainers.Count - _cacheSize);
            for (var i = 0; i < excess; i++)
            {
                _cellModelContainers.RemoveAt(0);
            }
        }
    }
}
