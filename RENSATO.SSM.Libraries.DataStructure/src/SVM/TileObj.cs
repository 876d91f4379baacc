using System;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    /// <summary>
    /// When marshalled, strName fills a fixed 64-character buffer that includes the terminating
    /// null, so longer names are cut.
    /// </summary>
    [Serializable]
    public class TileObj : BaseObj
    {
        /// <summary>
        /// FIND의 Index와 바로 TileIndex
        /// </summary>
        public UInt32 nTileId;           
        
        /// <summary>
        /// Tile에 매핑된 CamUid ( 즉 카메라의 uuid)
        /// </summary>
        public Guid nCamUuId;
                
        /// <summary>
        /// DB에서 변경된 Live Camera의 이름[FIND]
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strName = "";

        /// <summary>
        /// 생성자입니다.
        /// </summary>
        public TileObj()
        {
        }
    }
}
