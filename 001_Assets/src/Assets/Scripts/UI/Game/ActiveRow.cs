using System;

namespace PokerKO.UI.Game
{
    /// <summary>
    ///     The row of cards being dealt in a match (0 for the first card of each hand); one instance is shared by
    ///     the scene model and both card players' models.
    /// </summary>
    [Serializable]
    public sealed class ActiveRow
    {
        /// <summary>
        /// A class rather than a struct, so every holder sees the same Index when it moves to the
        /// next row.
        /// </summary>
        public int Index;
    }
}
