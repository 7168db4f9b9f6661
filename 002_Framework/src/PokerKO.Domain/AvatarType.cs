/*
 * Avatar kinds, such as Url, None and Local, numbered from 0 in declaration order.
 */
namespace PokerKO.Domain
{
    public enum AvatarType
    {
        Url,
        None,
        MaleWithHat,
        MaleBold,
        FemaleCurlyHair,
        FemaleShortHair,
        Local,
        Asian,
        Femme
    }
}
