/*
 * Declares the callback signature that reports a changed event status.
 */
namespace SunapiServerWeb
{
    public delegate void ChangedEventStatusEventHandler(SunapiServerWeb.datastructure.EventStatus eventStatus);
}
