namespace  mediaserver.weldelor.objects
{
    public delegate int OnResponse(RequestObj res);
}
