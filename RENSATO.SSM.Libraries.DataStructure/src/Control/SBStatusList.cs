using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// One entry of the status list an OTSB (one-touch smart backup) request carries
    /// (OTSBRequest.m_SBStatusList). No caller reads or writes an entry's members, so it has none.
    /// </summary>
    [Serializable]
    public class SBStatusList
    {
    }
}
