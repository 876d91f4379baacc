/*
 * UI sub-command kinds with implicit values from None (0) to AudioBroadCast (4).
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum UISubCommandType
    {
        None,
        MyLayoutSave,
        MyLayoutSaveAs,
        SetButtonStatus,
        AudioBroadCast
    }
}
