/*
 * Holds the fields parsed from a BMSP/0.3 text reply: a header line, an address, a location, a
 * description and two ports kept as text with integer views. One constructor only records the DDNS
 * flag. The other parses the reply: the "400 No ID Exist" status blanks every field, and the "200
 * OK" status is split into lines and read label by label. IsSuccess becomes true only in the 200
 * branch.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// IP Polis 서버 접근데 사용되는 컬럼.
    /// </summary>
    public sealed class DalbeRexInfo
    {
        public String Header
        {
            get;
            private set;
        }
        public String Address
        {
            get;
            private set;
        }
        public String Location
        {
            get;
            private set;
        }
        public String Description
        {
            get;
            private set;
        }
        public String SystemPort
        {
            get;
            private set;
        }
        /// <summary>
        /// Integer view of SystemPort: "8080" gives 8080, while text that is not a number or
        /// exceeds the Int32 range gives 0 instead of throwing.
        /// </summary>
        public int nSystemPort
        {
            get
            {
                try
                {
                    return Convert.ToInt32(SystemPort);
                }
                catch
                {
                    return 0;
                }
            }
        }
        
        public String WebPort
        {
            get;
            private set;
        }
        public int nWebPort
        {
            get 
            {
                try
                {
                    return Convert.ToInt32(WebPort);
                }
                catch
                {
                    return 0;
                }
            }
        }
        
        public bool IsSuccess
        {
            get;
            private set;
        }

        public bool IsGetDdns
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds an empty result in which every text property stays null and IsSuccess is false.
        /// </summary>
        public DalbeRexInfo(bool _IsGetDdns)
        {
            IsGetDdns = _IsGetDdns;
            IsSuccess = false;
        }

        /// <summary>
        /// strData must not be null, because Contains is called on it directly. Input that matches
        /// neither status line leaves every text property null.
        /// </summary>
        public DalbeRexInfo(String strData)
        {
            IsGetDdns = true;
            IsSuccess = false;

            if (strData.Contains("BMSP/0.3 400 No ID Exist"))
            {
                Header = "BMSP/0.3 400 No ID Exist";
                Address = "";
                Location = "";
                Description = "";
                SystemPort = "";
                WebPort = "";

                IsSuccess = false;
            }
            else if(strData.Contains("BMSP/0.3 200 OK"))
            {
                // \r to ""
                strData = strData.Replace("\r", "");
                // split by new line
                string[] changeRowStrs = strData.Split('\n');

                // string to database
                foreach (string changeRowStr in changeRowStrs)
                {
                    // Checks run in this order, so a line containing "BMSP" always becomes the
                    // header even if it also holds a label. Lines matching no label are ignored,
                    // and a repeated label overwrites the earlier value.
                    if (changeRowStr.Contains("BMSP"))
                    {
                        Header = changeRowStr;
                    }
                    else if (changeRowStr.Contains("IP:"))
                    {
                        Address = changeRowStr.Replace("IP: ", "");
                    }
                    else if (changeRowStr.Contains("LOCATION:"))
                    {
                        Location = changeRowStr.Replace("LOCATION: ", "");
                    }
                    else if (changeRowStr.Contains("DESCRIPTION:"))
                    {
                        Description = changeRowStr.Replace("DESCRIPTION: ", "");
                    }
                    else if (changeRowStr.Contains("STREAM_PORT:"))
                    {
                        SystemPort = changeRowStr.Replace("STREAM_PORT: ", "");
                    }
                    else if (changeRowStr.Contains("WEB_PORT:"))
                    {
                        WebPort = changeRowStr.Replace("WEB_PORT: ", "");
                    }
                }

                // This is set even when no label lines were present, so Address and both ports may
                // still be null here.
                IsSuccess = true; 
            }
        }
    }
}
