/*
 * Declares callback delegates for response and media objects, each returning an int.
 */
namespace  mediaserver.weldelor.objects
{
    public delegate int OnResponse(RequestObj res);
    public delegate int OnMedia(MEDIA MedObj);
}
