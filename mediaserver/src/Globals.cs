// Names the 006 files use without a using of their own: the camera SDK's namespaces (its stand-in is
// stubs/XnsSdk) and namespaces that some files import but that hold nothing they use.
global using XNS;
global using XnseSdk.DataStructure;
global using XNSHelper;
// The event sink delegate has one declaration (deviceold); the device sessions name it unqualified.
global using Dele_OnEvent = mediaserver.deviceold.Dele_OnEvent;

namespace mediaserver.service.network.xns { }
namespace mediaserver.service.util { }
namespace mediaserver.util { }
namespace mediaserver.auth { }
namespace mediaserver.manager { }
namespace mediaserver.device { }
namespace RENSATO.SSM.Libraries.Data.Dynamic { }
namespace RENSATO.SSM.Libraries.DataStructure.Events { }
namespace RENSATO.SSM.Libraries.DataStructure.MediaInfoCollection { }
namespace Obnetra.SystemApi.Exception { }
