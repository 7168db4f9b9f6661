// A namespace that TutorialGameStrategy imports (using) but takes no type from.
namespace GraphicsUtils { }
