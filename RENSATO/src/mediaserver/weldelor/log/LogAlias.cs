// Linked by the media-gateway projects (004 005 006 008 010 012 014 018), not built into the core
// library. Their files import both the weldelor namespaces and DataStructure.Control; by `Log` they
// mean the weldelor logger and by `MediaReq` the weldelor media request, never the Control records
// of the same names (those serve the SSM line).
global using Log = mediaserver.weldelor.log.Log;
global using MediaReq = mediaserver.weldelor.objects.MediaReq;
