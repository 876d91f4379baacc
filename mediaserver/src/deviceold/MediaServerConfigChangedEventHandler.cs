/*
 * Callback type that takes one media_config_type_e value and returns nothing.
 */
namespace mediaserver.deviceold
{
    using mediaserver.recorder;

    public delegate void MediaServerConfigChangedEventHandler(media_config_type_e type);
}
