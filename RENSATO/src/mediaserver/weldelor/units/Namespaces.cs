// Namespaces Units.cs imports; nothing of them is used.
namespace RENSATO.SSM.Network { }
namespace RENSATO.SSM.Libraries.Database { }
namespace RENSATO.SSM.MediaServer.Library.Messages { }
namespace RENSATO.SSM.Libraries.VaMessage { }
namespace mediaserver.weldelor.ruleset.data_types { }
