/*
 * Serves read-only HTTP GET routes that describe the device's capabilities as XML: groups, their
 * categories, per-channel nodes and single attributes, built for the caller's user group. Every
 * route looks up the UserGroup from the authenticated user name and then runs synchronous tree
 * building on a pool thread, which the handler awaits. The routes call different builders
 * (GetAttributes, GetGroup, SelectCategory, GetSunapiChannel, GetAttribute, GetChannelAttribute),
 * and the result goes through ConvertXMLResponse. A SunapiException becomes its own error XML as
 * the response body, and any other exception becomes HTTP 500.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Library.Logger;
using Nancy;
using Nancy.ModelBinding;
using Newtonsoft.Json.Linq;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using System;
using System.Collections.Generic;
using System.Linq;
using static SunapiServerWeb.Datastructure.attribute.SunapiCapabilities;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// The routes differ in how many segments follow the CGI name, from none to four, so each
        /// URL depth reaches exactly one handler.
        /// </summary>
        public AttributeModule()
        {
            //http://{IP}/alredor-cgi/attributes.cgi/attributes
            Get["/alredor-cgi/attributes.cgi", true] = async (parameters, token) =>
            {
                // The cancellation token is not passed to Task.Run, so the work runs to completion
                // even if the request is abandoned.
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        // Context.CurrentUser must be set by authentication; if it is null, the
                        // NullReferenceException falls into the generic catch and the client gets
                        // 500.
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);


                        // This is the same tree that the /attributes route returns on its own.
                        SunapiAttributes attributes = GetAttributes(userGroup);

                        // GetCgiList currently yields only the media and event-status CGI entries.
                        SunapiCgis cgis = new SunapiCgis(GetCgiList(userGroup));

                        var capabilities = new SunapiCapabilities();
                        capabilities.Attributes = attributes;
                        capabilities.Cgis = cgis;

                        return ConvertXMLResponse(this.Response, capabilities);
                    }
                    catch (SunapiException e)
                    {
                        // Unlike the success path, this response does not set ContentType to
                        // text/xml.
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        log.Exception(e);
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };

            // With four segments, the third always names a channel and the fourth an attribute
            // within it.
            Get["/alredor-cgi/attributes.cgi/attributes/{group}/{category}/{channel}/{attribute}", true] = async (parameters, token) =>
            {
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);

                        // Assigning the dynamic route values to string-typed locals converts them.
                        // A missing segment cannot occur, because the route template requires all
                        // four.
                        String groupName = parameters.group;
                        String categoryName = parameters.category;
                        string channelSourceString = parameters.channel;
                        String attributeName = parameters.attribute;

                        SunapiAttribute xmlObj = GetChannelAttribute(userGroup, groupName, categoryName, channelSourceString, attributeName);

                        return ConvertXMLResponse(this.Response, xmlObj);
                    }
                    catch (SunapiException e)
                    {
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };

            // With three segments, the third segment is ambiguous: it may be a channel or an
            // attribute, and the check below decides which.
            Get["/alredor-cgi/attributes.cgi/attributes/{group}/{category}/{channelOrAttribute}", true] = async (parameters, token) =>
            {
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);

                        String groupName = parameters.group;
                        String categoryName = parameters.category;
                        String channelOrAttribute = parameters.channelOrAttribute;

                        BaseSunapiXML xmlObj = null;

                        // The segment counts as a channel if it contains "Channel." anywhere or
                        // parses as an integer. For example, "Channel.2" and "2" both go to
                        // GetSunapiChannel, while a non-numeric name without that substring goes
                        // to GetAttribute. The parsed number itself is discarded; the raw string
                        // is passed on.
                        if (channelOrAttribute.Contains("Channel.") || Int32.TryParse(channelOrAttribute, out int channelSource))
                        {
                            xmlObj = GetSunapiChannel(userGroup, groupName, categoryName, channelOrAttribute);
                        }
                        else
                        {
                            xmlObj = GetAttribute(userGroup, groupName, categoryName, channelOrAttribute);
                        }

                        return ConvertXMLResponse(this.Response, xmlObj);
                    }
                    catch (SunapiException e)
                    {
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };

            /*
             * http://{IP[:port]}/alredor-cgi/attributes.cgi/attributes/system[/category][/channel={channelId}]
             */
            Get["/alredor-cgi/attributes.cgi/attributes/{group}/{category}", true] = async (parameters, token) =>
            {
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);

                        String groupName = parameters.group;
                        String categoryName = parameters.category;

                        // SelectCategory returns the base XML type because the node shape depends
                        // on the group and category.
                        BaseSunapiXML xmlObj = SelectCategory(userGroup, groupName, categoryName);

                        return ConvertXMLResponse(this.Response, xmlObj);
                    }
                    catch (SunapiException e)
                    {
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };

            // A single segment selects one whole group. An unknown or empty name makes GetGroup
            // throw, which the handler turns into the SunapiException error XML.
            Get["/alredor-cgi/attributes.cgi/attributes/{group}", true] = async (parameters, token) =>
            {
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);

                        // 요청 그룹
                        string groupName = parameters.group;

                        SunapiGroup xmlObj = GetGroup(userGroup, groupName);

                        return ConvertXMLResponse(this.Response, xmlObj);
                    }
                    catch (SunapiException e)
                    {
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };


            // This returns the same tree as the bare CGI route, but without the CGI list or the
            // capabilities wrapper.
            Get["/alredor-cgi/attributes.cgi/attributes", true] = async (parameters, token) =>
            {
                return await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        UserGroup userGroup = DataCenter.GetInstance().FindUserGroup(Context.CurrentUser.UserName);

                        SunapiAttributes xmlObj = GetAttributes(userGroup);

                        return ConvertXMLResponse(this.Response, xmlObj);
                    }
                    catch (SunapiException e)
                    {
                        return this.Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception e)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };
        }

        /// <summary>
        /// An empty body is sent in two cases: when there is no node, and when a channel node has
        /// no children. This covers both unknown categories that resolve to null and channels with
        /// nothing visible to this user. The content type is always text/xml, even for the empty
        /// body.
        /// </summary>
        private Response ConvertXMLResponse(IResponseFormatter response, BaseSunapiXML obj)
        {
            string XmlStr = "";

            if (obj == null)
            {
                XmlStr = "";
            } else if (obj.GetType() == typeof(SunapiChannel) && obj.Children.Count == 0)
            {
                XmlStr = "";
            }
            else
            {
                XmlStr = obj.ToXML();
            }

            var xmlResponse = response.AsText(XmlStr);

            xmlResponse.ContentType = ("text/xml");

            return xmlResponse;
        }

        //1. http://{IP[:port]}/alredor-cgi/attributes.cgi/attributes
        public SunapiAttributes GetAttributes(UserGroup userGroup)
        {
            // Every name comes from GroupName.NameList, so the validation in GetGroup never throws
            // here. Groups that resolve to null are left out instead of producing empty nodes. The
            // order of groups in the output follows NameList.
            SunapiAttributes attributes = new SunapiAttributes();

            // 해당되는 그룹들을 모두 추가한다.
            foreach (string groupName in GroupName.NameList)
            {
                SunapiGroup group = GetGroup(userGroup, groupName);

                if(group != null)
                {
                    attributes.Children.Add(group);
                }
            }

            return attributes;
        }


        /// <summary>
        /// The output order follows CgiName.NameList. Only the MEDIA and EVENT_STATUS cases add an
        /// entry; every other case adds nothing, so the list has at most two items unless NameList
        /// repeats a name.
        /// </summary>
        public List<CGI> GetCgiList(UserGroup userGroup)
        {
            List<CGI> cgiList = new List<CGI>();

            foreach (string groupName in CgiName.NameList)
            {
                switch (groupName)
                {
                    case CgiName.MEDIA:
                    {
                        // MediaModule.Cgi is a shared static object, so the same instance is added
                        // to every capabilities response.
                        cgiList.Add(MediaModule.Cgi);
                    }
                    break;

                    case CgiName.EVENT_STATUS:
                    {
                        cgiList.Add(EventStatusModule.Cgi);
                    }
                    break;

                    case CgiName.SYSTEM:
                    {

                    }
                        break;

                    case CgiName.NETWORK:
                    {

                    }
                    break;

                    case CgiName.SECURITY:
                    {

                    }
                    break;

                    case CgiName.VIDEO:
                    {

                    }
                    break;

                    case CgiName.EVENT_RULES:
                    {

                    }
                    break;

                    case CgiName.IO:
                    {

                    }
                    break;

                    case CgiName.DISPLAY:
                    {

                    }
                    break;

                    case CgiName.PTZ_CONTROL:
                    {

                    }
                    break;

                    case CgiName.PTZ_CONFIG:
                    {

                    }
                    break;

                    case CgiName.RECORDING:
                    {

                    }
                    break;

                    case CgiName.BYPASS:
                    {

                    }
                    break;


                    case CgiName.AI:
                    {

                    }
                    break;
                }
            }

            return cgiList;
        }

            //2. http://{IP[:port]}/alredor-cgi/attributes.cgi/attributes/mgroup={group}
            private SunapiGroup GetGroup(UserGroup userGroup, string groupName)
        {
            SunapiGroup group = null;

            // Only names listed in GroupName.NameList are accepted. A null, empty or unlisted name
            // is reported as feature-not-supported rather than returning null.
            if (String.IsNullOrEmpty(groupName) || !GroupName.NameList.Contains(groupName))
            {
                throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
            }

            // The VIDEO_PTZ channel list is fetched for every group, but only the PTZ support and
            // security builders receive it.
            List<BaseUnit> videoPtzChannelList = DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.VIDEO_PTZ);

             if (groupName == GroupName.SYSTEM)
            {
                group = GetSystemGroup(userGroup, groupName);
            }
            else if(groupName == GroupName.IMAGE)
            {
                group = GetImageGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.PTZ_SUPPORT)
            {
                group = GetPtzSupportGroup(userGroup, groupName, videoPtzChannelList);
            }
            else if(groupName == GroupName.MEDIA)
            {
                group = GetMediaGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.IO)
            {
                group = GetIOGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.RECORDING)
            {
                group = GetRecordingGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.NETWORK)
            {
                group = GetNetworkGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.SECURITY)
            {
                group = GetSecurityGroup(userGroup, groupName, videoPtzChannelList);
            }
            else if (groupName == GroupName.TRANSFER)
            {
                group = GetTransferGroup(userGroup, groupName);
            }
            else if (groupName == GroupName.EVENT_SOURCE)
            {
                group = GetEventSourceGroup(userGroup, groupName);
            }
            else
            {
                // A name that passes the NameList check but has no branch here yields null.
                // GetAttributes skips that null, and the single-group route answers it with an
                // empty XML body.
                return null;
            }

            return group;
        }


        //3. http://{IP[:port]}/alredor-cgi/attributes.cgi/attributes/system[/category][/channel={channelId}]
        private SunapiGroup GetSystemGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // When called from GetGroup, no category is passed, so every system category is built.
            SunapiGroup systemGroup = new SunapiGroup(groupName);

            List<string> categoryList = new List<string>();

            // A null or empty category means all of SystemCategoryName.NameList, in list order.
            // Otherwise only the named category is built.
            if (String.IsNullOrEmpty(category))
            {
                foreach (string categoryName in SystemCategoryName.NameList)
                {
                    categoryList.Add(categoryName);
                }
            }
            else
            {
                if (!SystemCategoryName.NameList.Contains(category))
                {
                    // An unknown category returns null rather than throwing, so the caller decides
                    // how to answer; ConvertXMLResponse, for example, sends an empty body.
                    return null;
                }

                categoryList.Add(category);
            }

            foreach (string cat in categoryList)
            {
                BaseSunapiXML categoryNode = null;

                // PROPERTY, SUPPORT and LIMIT are built by GetCategory without per-channel
                // children. Every other system category goes through GetCategoryWithChannel.
                if (cat == SystemCategoryName.PROPERTY || cat == SystemCategoryName.SUPPORT || cat == SystemCategoryName.LIMIT)
                {
                    categoryNode = GetCategory(userGroup, groupName, cat);
                }
                else
                {
                    categoryNode = GetCategoryWithChannel(userGroup, groupName, cat);
                }

                // Category builders may return null, for example when nothing applies to this user
                // group, and those categories are simply left out of the group node.
                if (categoryNode != null)
                {
                    systemGroup.Children.Add(categoryNode);
                }
            }

            return systemGroup;
        }
    }
}
