namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Control;
    using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11;
    using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11.Effect;
    using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
    using System.Windows.Forms;

    public partial class XScreen : MediatorParticipant
    {

        //Public

        public delegate bool ShowMaskTimePopup(
            SYSTEM_TIME tStart,
            SYSTEM_TIME tEnd,
            out SYSTEM_TIME tStartOut,
            out SYSTEM_TIME tEndOut);

        //Private
        private delegate void del_SetVideoProfileMenuActivate(VideoProfile videoProfile);
    }
}
