/*
 * Plain data holders for panorama work: an image buffer with its size, a pan/tilt/zoom position,
 * the full panorama size, a rectangle inside it, and a progress report. None has logic, and every
 * constructor leaves all fields at their defaults for the caller to fill.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public class PanoImage
    {
        public int m_nWidth, m_nHeight;
        /// <summary>
        /// Stored apart from m_btFrame, so nothing here keeps it equal to the array's length.
        /// </summary>
        public int m_nBufferSize;
        public byte[] m_btFrame;

        public PanoImage()
        {
        }
    }

    public class PTZInfo
    {
        public float horAngle;
        public float verAngle;
        public float zoomRatio;

        public PTZInfo()
        {
        }
    }

    public class PanoSize
    {
        public int nWidth;    //full Panorama width and height
        public int nHeight;

        public PanoSize()
        {
        }
    }

    public class PanoramaRectInfo
    {
        public int nX;   //Relative coordinate
        public int nY;
        public int nWidth;
        public int nHeight;

        public PanoramaRectInfo()
        {
        }
    }

    public class PanoProgressInfo
    {
        public int nTotalImageCount;           //Total image count
        public int nCurrentImageIndex;         //Current image index
        public int nPerProgress;   //0~100
        public ERROR_CODE ErrorCode;//No error : NO_ERROR else error
        public ProgressStatus progressStat;

        /// <summary>
        /// Values count up from NO_ERROR = 0, so FOCAL_LENGTH_CALCULATE_FAIL is 1 and
        /// GET_PANORAMA_IMAGE_FAIL is 4.
        /// </summary>
        public enum ERROR_CODE
        {
            NO_ERROR = 0x00,
            FOCAL_LENGTH_CALCULATE_FAIL,
            INIT_PANORAMA_FAIL,
            ADD_IMAGE_FAIL,
            GET_PANORAMA_IMAGE_FAIL,
        }

        /// <summary>
        /// Numbered 0 to 3 in declared order, ending with END_PROGRESS = 3.
        /// </summary>
        public enum ProgressStatus
        {
            FOCAL_LENGTH_CALCULATE = 0x00,
            ADD_SOURCE_IMAGE,
            GET_PANORAMA_IMAGE,
            END_PROGRESS
        };

        public PanoProgressInfo()
        {
        }
    }
}
