/*
 * Links a person id to a numeric role id as a DomainObject.
 */
namespace PokerKO.Domain
{
    public sealed class PersonRole : DomainObject
    {
        public string PersonId;
        public int RoleId;
    }
}
