// Stand-in for the namespaces of MasterAudio (DarkTonic.MasterAudio), I2 Localization (I2.Loc) and ZestKit
// (Prime31.ZestKit): the game's files only name them in `using`, so each holds an empty placeholder.
namespace DarkTonic.MasterAudio
{
	internal class Placeholder
	{
	}
}

namespace I2.Loc
{
	internal class Placeholder
	{
	}
}

namespace Prime31.ZestKit
{
	internal class Placeholder
	{
	}
}
