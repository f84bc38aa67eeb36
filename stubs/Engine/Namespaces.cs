// Stands in for vendor namespaces the scripts import but use nothing from (Cloud, Booster.UI, Battlehub.Utils,
// UnityEngine.UI, DG.Tweening.Plugins.Options, DarkTonic.MasterAudio): each holds only an internal marker, so the import resolves.
namespace Cloud { internal class Imported { } }
namespace Booster.UI { internal class Imported { } }
namespace Battlehub.Utils { internal class Imported { } }
namespace UnityEngine.UI { internal class Imported { } }
namespace DG.Tweening.Plugins.Options { internal class Imported { } }
namespace DarkTonic.MasterAudio { internal class Imported { } }
