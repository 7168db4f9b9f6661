/*
 * Device platform kinds: Android = 0, iOS = 1 and Editor = 2.
 */
namespace PokerKO.Domain
{
    public enum DevicePlatform
    {
        Android,
        iOS,
        Editor
    }
}
