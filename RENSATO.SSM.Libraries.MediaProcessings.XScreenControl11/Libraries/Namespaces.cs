// Namespaces the XScreen files name (usings) that hold nothing XScreen calls.
namespace RENSATO.SSM.Libraries.DataStructure.Event { }
namespace RENSATO.SSM.Libraries.DataStructure.Event.CmrEvt { }
namespace RENSATO.SSM.Libraries.DataStructure.Event.EvtSys { public static class EvtSysCPU { } }
namespace RENSATO.SSM.Libraries.DataStructure.Util { }
namespace RENSATO.SSM.Libraries.DataStructure.Util.ObjPool { }
namespace RENSATO.SSM.Libraries.DataStructure.Models { }
namespace RENSATO.SSM.Libraries.DataStructure.Channels.Media { }
namespace RENSATO.SSM.Libraries.DataStructure.Channels.Media.Sub { }
namespace RENSATO.SSM.Libraries.DataStructure.MediaFrames { }
namespace RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11.XD3D { }
namespace RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11.Effect { }
namespace RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.FileExport { }
namespace RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Events { }
namespace RENSATO.SSM.Libraries.MediaProcessings.XMapTile11.Structure { }
namespace RENSATO.SSM.Libraries.MediaProcessings.PlugIn { }
namespace LogLib.MyLoger { }
namespace TimeSynchronizer { }
namespace DataStructureLibrary { }
namespace RENSATO.SSM.Libraries.PlugIn { }
