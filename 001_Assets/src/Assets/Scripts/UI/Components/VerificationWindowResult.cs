/*
 * Fixed yes/no outcome of a verification window; the parameterless constructor means not
 * confirmed.
 */
namespace PokerKO.UI.Components
{
    public sealed class VerificationWindowResult
    {
        public readonly bool IsConfirmed;

        public VerificationWindowResult(bool isConfirmed)
        {
            IsConfirmed = isConfirmed;
        }

        public VerificationWindowResult()
            : this(false)
        {
        }
    }
}
