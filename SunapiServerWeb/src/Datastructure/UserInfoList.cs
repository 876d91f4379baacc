/*
 * Holds user accounts and renders them as a header naming the UserInfo columns, followed by one
 * slash-separated row per user. The header and every row take their fields from the same
 * reflection call on UserInfo, and Index is pulled out as the row key. This keeps the row values
 * in the same order as the header columns.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class UserInfoList : ISunapiResponse
    {
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            UserInfo temp = new UserInfo();
            // The header is wrapped in literal double quotes and followed by a blank line, giving
            // for example "Users.Index=UserID/UserName/Password/ViewerAccess/GroupID/UserLevel".
            sb.AppendFormat("\"Users.Index=");
            foreach(FieldInfo field in temp.GetType().GetFields())
            {
                if (field.Name == "Index") continue;
                sb.AppendFormat("{0}/", field.Name);
            }
            // Drops the trailing slash; this relies on UserInfo having at least one field besides
            // Index.
            sb = sb.Remove(sb.Length - 1, 1);
            sb.AppendFormat("\"\r\n\r\n");
            foreach(var user in Users)
            {
                foreach(FieldInfo field in user.GetType().GetFields())
                {
                    // A null string field is written as an empty value.
                    var value = field.GetValue(user);
                    if (field.Name == "Index")
                    {
                        // Index becomes the row key, for example "Users.3=", followed by the other
                        // values joined by slashes.
                        sb.AppendFormat("Users.{0}=", value.ToString());
                    }
                    else
                    {
                        // Convert.ToString writes ViewerAccess as True or False.
                        sb.AppendFormat("{0}/", Convert.ToString(value));
                    }
                }
                // Removes the row's final slash, which is always present because every row writes
                // the non-Index fields.
                sb = sb.Remove(sb.Length - 1, 1);
                sb.AppendFormat("\r\n");
            }
            return sb.ToString();
        }
        public class UserInfo
        {
            public int Index;
            public string UserID;
            public string UserName;
            public string Password;
            public Boolean ViewerAccess; 
            public string GroupID;
            public string UserLevel;
        }
        public List<UserInfo> Users = new List<UserInfo>();
    }
}
