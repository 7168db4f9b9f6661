namespace SyroLio.Core
{
    // A model counting down (e.g. an offer's end): CountdownCommand reads RemainingTime and notifies its observers.
    public interface IRemainingTimeContainer
    {
        int RemainingTime { get; }

        void SetChanged();
    }
}
