// Namespaces that using directives of this library name but that hold nothing the code uses.
namespace RENSATO.SSM.Libraries.Config.System.Vms.Parser { }
namespace RENSATO.SSM.Libraries.SMExtension { }
namespace RENSATO.SSM.Libraries.DataStructure.Common { }
namespace RENSATO.SSM.Libraries.DataStructure.Display { }
namespace RENSATO.SSM.Libraries.DataStructure.Serializes { }
namespace RENSATO.SSM.Libraries.DataStructure.Devices.ResponseMessages { }
namespace RENSATO.SSM.Fundamentals.Define { }
namespace RENSATO.SSM.Base.Utilities { }
namespace mediaserver.weldelor.mm { }
