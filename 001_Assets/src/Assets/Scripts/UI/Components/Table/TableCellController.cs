/*
 * Typed layer over TableCell that sends each model change either to a loaded-model handler or to
 * an empty-state handler, depending on whether the model's data has been loaded.
 */
namespace PokerKO.UI.Components.Table
{
    public abstract class TableCellController<T> : TableCell where T : TableCellModel
    {
        public T CellModel
        {
            // The cast throws if the assigned model is not of type T.
            get { return (T) Model; }
            set { Model = value; }
        }

        protected sealed override void OnModelChanged(TableCellModel model)
        {
            if (model.IsLoaded)
            {
                OnCellModelChanged(CellModel);
            }
            else
            {
                OnApplyEmptyCellModel();
            }
        }

        protected abstract void OnCellModelChanged(T cellModel);

        protected abstract void OnApplyEmptyCellModel();
    }
}
