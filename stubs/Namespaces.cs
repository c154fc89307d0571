// Stand-in for outside namespaces some scripts import (mobi, Galaxy, Galaxy.UI, Skins): nothing from them is used.
namespace mobi { }
namespace Galaxy { }
namespace Galaxy.UI { }
namespace Skins { }
