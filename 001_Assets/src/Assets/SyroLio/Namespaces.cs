// Namespaces of SyroLio that the game's files import (using) but take no type from.
namespace SyroLio.Core.Validation { }
namespace SyroLio.Debugging { }
namespace SyroLio.Domains.Core { }
namespace SyroLio.Net.DTOs.Transactions { }
namespace SyroLio.Net.DTOs.User { }
namespace SyroLio.Net.Facebook.Actions { }
namespace SyroLio.Resources.Atlas { }
namespace SyroLio.Resources.ResourceManagement { }
namespace SyroLio.Sdk.Unity { }
namespace SyroLio.Sound { }
namespace SyroLio.UI.Animation { }
namespace SyroLio.UI.Components { }
namespace SyroLio.UI.Objects { }
namespace SyroLio.UI.PopUp { }
namespace SyroLio.Utils { }
