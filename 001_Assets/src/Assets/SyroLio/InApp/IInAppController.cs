namespace SyroLio.InApp
{
    // The in-app store controller the purchase and restore commands run for (their Controller).
    public interface IInAppController
    {
    }
}
