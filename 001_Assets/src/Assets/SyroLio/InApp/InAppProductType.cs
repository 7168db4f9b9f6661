namespace SyroLio.InApp
{
    // The products of the app store: chip packages by price (the server's store items name them by this number).
    public enum InAppProductType
    {
        /// <summary>
        /// Names must stay "Price" plus cents, because InAppController parses them.
        /// </summary>
        Price099 = 0,
        Price199 = 1,
        Price499 = 2,
        Price999 = 3,
        Price1999 = 4,
        Price4999 = 5,
        Price9999 = 6
    }
}
