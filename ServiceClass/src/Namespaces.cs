// Namespaces that CommonService.cs, EventGatewayService.cs (ServiceBase) and MediaGatewayService.cs
// (XmlUtils) import but take nothing from.
namespace ServiceBase { }
namespace XmlUtils { }
