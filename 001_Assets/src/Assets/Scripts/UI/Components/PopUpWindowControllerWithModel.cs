/*
 * Typed-model variant of the pop-up base: it casts the base model to T and forwards model changes
 * and model application to hooks that take T.
 */
namespace PokerKO.UI.Components
{
    using SyroLio.Core;

    public abstract class PopUpWindowControllerWithModel<T> : PopUpWindowController where T : Observable
    {
        public T PopUpWindowModel
        {
            // A model of any other type makes this cast throw InvalidCastException.
            get { return (T)this.Model; }
        }

        protected sealed override void OnModelChanged(Observable model)
        {
            this.OnPopUpWindowModelChanged(this.PopUpWindowModel);
        }

        protected sealed override void OnApplyModel(Observable model)
        {
            base.OnApplyModel(model);
            this.OnPopUpWindowModelApplied((T)model);
        }

        protected abstract void OnPopUpWindowModelChanged(T model);

        protected virtual void OnPopUpWindowModelApplied(T model)
        {
        }
    }
}
