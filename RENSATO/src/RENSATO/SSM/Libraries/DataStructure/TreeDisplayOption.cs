/*
 * Display options for tree nodes, numbered implicitly from None (0) to Layer (11). Each member
 * after None carries an OptionMapping attribute holding a text key, so each option and its key
 * stay paired.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 트리 Display Option. 
    /// </summary>
    public enum TreeDisplayOption
    {
        /// <summary>
        /// None is the default value and has no key attached.
        /// </summary>
        None,
        [OptionMapping("CAMERA_TREE_NODE")]
        Camera,
        [OptionMapping("RELAY_TREE_NODE")]
        Relay,
        [OptionMapping("SENSOR_TREE_NODE")]
        Sensor,
        [OptionMapping("RETAIL_TREE_NODE")]
        Retail,
        [OptionMapping("LAYOUT_TREE_NODE")]
        Layout,
        [OptionMapping("PTZ_TREE_NODE")]
        PTZ,
        [OptionMapping("DEVCIE_TREE_NODE")]
        Device,
        [OptionMapping("SITE_TREE_NODE")]
        Site,
        [OptionMapping("GIS_TREE_NODE")]
        GIS,
        [OptionMapping("BOOKMARK_TREE_NODE")]
        Bookmark,
        [OptionMapping("LAYER_TREE_NODE")]
        Layer
    }
}
