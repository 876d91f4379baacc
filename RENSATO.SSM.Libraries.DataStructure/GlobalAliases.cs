// One thing under two names: the SSM line (016 and its callers) names the weldelor classes
// by these names. Every project that uses the SSM names links this file.
global using BaseObj = mediaserver.weldelor.objects.BaseObject;
global using DATA_TYPE = mediaserver.weldelor.objects.BaseObject.ObjectType;
global using BaseUnit = mediaserver.weldelor.objects.Unit;
global using MediaObj = mediaserver.weldelor.objects.MEDIA;
global using BaseFrame = mediaserver.weldelor.objects.Frame;
global using RequestObj = mediaserver.weldelor.objects.RequestObj;
