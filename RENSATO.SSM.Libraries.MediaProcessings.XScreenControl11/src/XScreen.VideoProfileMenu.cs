/*
 * Reopens the selected tile's live image stream with the profile picked from the video profile
 * menu. The loop finds the highlighted item. Index 0 only clears the tile's profile-saving flag.
 * Any other index closes and reopens the tile's media and then restores that flag.
 */
using System;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        private void m_Menu_Video_Profile_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            for (int nIndex = 0; nIndex < m_Menu_Video_Profile.DropDownItems.Count; nIndex++)
            {
                if (m_Menu_Video_Profile.DropDownItems[nIndex].Selected)
                {
                    var tSelectedTile = m_TileCenter.GetSelectedTile() as Tile;

                    // The exact type comparison skips tiles whose type derives from Tile.
                    if (tSelectedTile != null && tSelectedTile.GetType() == typeof(Tile))
                    {
                        if (nIndex == 0)
                        {
                            tSelectedTile.bSaveProfile = false;
                        }
                        else
                        {
                            // The flag is read before the close and reopen and written back after
                            // them; for the XVIEWER viewer type it is forced to true.
                            bool bSaveProfile = tSelectedTile.bSaveProfile;
                            if (m_nViewerType == MAN_TYPE.XVIEWER)
                            {
                                bSaveProfile = true;
                            }

                            var deviceUid = tSelectedTile.nDeviceUID;
                            var camID = tSelectedTile.nCamUID;

                            // This flag is set only around the close and reopen pair.
                            m_bNowProfileChanging = true;
                            Req_MediaClose(tSelectedTile, false, false, false);
                            // The item index becomes the profile argument, so the third item sends
                            // profile 2.
                            Req_MediaOpen(tSelectedTile, deviceUid, camID, STREAM_TYPE.IMAGE, SYSTEM_TIME.Now, null, -1, false, Guid.Empty, (uint)nIndex, 0, false, false);
                            m_bNowProfileChanging = false;
                            tSelectedTile.bSaveProfile = bSaveProfile;
                        }
                    }
                }
            }
        }
    }
}
