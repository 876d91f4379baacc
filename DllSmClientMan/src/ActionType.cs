/*
 * Plain data holders for action messages. ActionRequest and ActionResponse share the same four
 * fields. Each remaining class carries the fields for one kind of action, keyed by a uid string.
 */
using System;

namespace DllSmClientMan 
{
    public class ActionRequest
    {
        public string id;
        public string type;
        public string description;
        /// <summary>
        /// Declared as Object, so param can hold any value, including the payload classes below;
        /// readers must cast or convert it to the type they expect.
        /// </summary>
        public Object param;
    }

    class ActionResponse
    {
        public string id;
        public string type;
        public string description;
        public Object param;
    }

    class ActionPtzCtrl
    {
        public string uid;
        public int index;
    }

    class ActionAlarmOutCtrl
    {
        public string uid;
        public int status;
    }

    class ActionAlarmOutAutoOff
    {
        public string uid;
        public int interval;
    }

    class ActionMediaCtrl
    {
        public string uid;
        public int eventType;
        public int period;
    }

    class ActionEventMediaCtrl
    {
        public string uid;
        public int eventId;
        public int recTime;
    }

    class ActionTalkInfo
    {
        public string uid;
        public int index;
    }
}
