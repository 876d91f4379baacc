// Stand-in for the Nancy web framework (not served). 025 SunapiServerWeb imports these namespaces
// (using lines) but calls nothing in them; each holds one empty type so that the imports resolve.
namespace Nancy.Conventions { internal static class NamespaceMarker { } }
namespace Nancy.Extensions { internal static class NamespaceMarker { } }
namespace Nancy.Helpers { internal static class NamespaceMarker { } }
namespace Nancy.ModelBinding { internal static class NamespaceMarker { } }
namespace Nancy.Responses.Negotiation { internal static class NamespaceMarker { } }
