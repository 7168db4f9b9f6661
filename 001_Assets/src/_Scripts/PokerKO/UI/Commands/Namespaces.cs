// A namespace that LoadFacebookFriendsCommand imports (using) but takes no type from.
namespace PortableNet.Messages { }
