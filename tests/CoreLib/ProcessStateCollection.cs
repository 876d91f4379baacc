using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// Classes that set process-wide state of the core library (model type and config.ini,
    /// the gateway's user table UserInfo, the DataCenter instance) run one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("CoreProcessState")]
    public class ProcessStateCollection
    {
    }
}
