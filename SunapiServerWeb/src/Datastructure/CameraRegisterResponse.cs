/*
 * Lists registered cameras per channel and renders each camera's fields as CRLF-terminated
 * "Channel.N.Field=value" lines. Field names and values come from
 * AttributeUtility.GetFieldWithValue on each RegisteredCamera. Line order within a camera follows
 * the order of the dictionary that call returns.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class CameraRegisterResponse : ISunapiResponse
    {
        public class RegisteredCamera
        {
            public int Channel;
            public String Model;
            public String UserID;
            public String Protocol;
            public String VideoState;
            public String AudioState;
            public String AddressType;
            public String IPAddress;
            public String URL;
            public int DevicePort;
            public int HTTPPort;
            public String Status;
            public bool IsBypassSupported;
        }

        public List<RegisteredCamera> RegisteredCameras = new List<RegisteredCamera>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (RegisteredCamera item in RegisteredCameras)
            {
                foreach (KeyValuePair<String, String> param in SunapiServerWeb.Utility.AttributeUtility.GetFieldWithValue(item.GetType(), item))
                {
                    // Channel already forms the key prefix, so it is skipped instead of being
                    // written as Channel.N.Channel=N.
                    if (param.Key != "Channel")
                    {
                        sb.AppendFormat("Channel.{0}.{1}={2}\r\n", item.Channel, param.Key, param.Value);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
