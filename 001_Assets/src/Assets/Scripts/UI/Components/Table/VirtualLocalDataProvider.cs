/*
 * Serves an in-memory list of models. Each load, whatever the start index, delivers the whole
 * list, each entry keyed by its list position and wrapped as the single data item for the new
 * model's LoadModelData.
 */
using System;
using System.Collections.Generic;

namespace PokerKO.UI.Components.Table
{
    public class VirtualLocalDataProvider : VirtualDataProvider
    {
        private readonly List<TableCellModel> _tableCellModels;

        public VirtualLocalDataProvider(
            int totalItemQuantity, int loadableCompositeCellQuantity,
            int compositeCellCacheSize, int itemsPerCompositeCell,
            Type tableCellModelType, List<TableCellModel> tableCellModels) : base(
            totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell,
            tableCellModelType)
        {
            _tableCellModels = tableCellModels;
        }

        protected override void LoadElements(int startIndex)
        {
            var dict = new Dictionary<int, object[]>();

            for (var i = 0; i < _tableCellModels.Count; i++)
            {
                dict.Add(i, new object[] {_tableCellModels[i]});
            }

            // The list count is reported as the total, so if it differs from the count given to
            // the constructor, the first load rebuilds the cache from the full list.
            OnLoadCompleted(_tableCellModels.Count, dict);
        }

        protected override void RemoveElements(int[] removalIndexArray)
        {
        }
    }
}
