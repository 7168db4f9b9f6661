/*
 * Cell model that records whether its data was loaded; IsLoaded becomes true only after the
 * subclass hook returns, so a throwing hook leaves it false.
 */
using SyroLio.Core;

namespace PokerKO.UI.Components.Table
{
    public abstract class TableCellModel : Observable
    {
        public bool IsLoaded { get; protected set; }

        public void LoadModelData(params object[] data)
        {
            OnModelDataWasLoaded(data);
            IsLoaded = true;
        }

        protected abstract void OnModelDataWasLoaded(params object[] data);
    }
}
