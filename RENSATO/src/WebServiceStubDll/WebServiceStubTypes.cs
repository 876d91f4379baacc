// Types WebServiceStub.cs uses that no file of the first commit defines, written from its uses.
// The REST models shared with 023 (HTTP_STATUS_CODE, ComponentStubModel, ChannelStubModel, ...)
// are 023's Services.DataService.WebService classes (Services.DataService/src/WebService),
// imported here for the whole assembly; a model defined in WebServiceStubDll itself wins.
global using Services.DataService.WebService;

using System.Collections.Generic;

namespace LibDelegate
{
    /// <summary>Debug output hook (WebServiceStubUtil.D_OutputDebugString).</summary>
    public delegate void Dele_WebserviceOutputDebugString(int nLevel, object obj, string strDebug);
}

namespace WebServiceStubDll
{
    /// <summary>Levels of WebServiceStubUtil.OutputDebugString.</summary>
    public static class Mode
    {
        public const int INFO = 0;
    }

    /// <summary>Error body of the server ({"code":"TSM-ERROR-nnn","message":...}).</summary>
    public class TsmResponseStubModel
    {
        public string code { get; set; }
        public string message { get; set; }
    }

    /// <summary>One page of GET /v3/channels/mapping.</summary>
    public class ChannelMappingListStubModel
    {
        public List<ChannelMappingStubModel> content { get; set; }
    }

    /// <summary>One page of GET /v3/channels.</summary>
    public class ChannelListPageStubModel
    {
        public List<ChannelStubModel> content { get; set; }
    }
}
