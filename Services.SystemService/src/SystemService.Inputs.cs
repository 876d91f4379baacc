/*
 * Part of SystemService that deletes bookmarks, reports auto-lock settings and defines the input
 * adapters that other managers use to reach the service. Bookmark deletion goes through
 * dataCenter. Deleting all of a camera's bookmarks also raises one delete event per bookmark
 * through OnEventEx. ISystemInput queues responses and some events into the service with
 * PushMessage and hands other events and media straight to the base manager. IViewInputSink passes
 * requests through synchronously.
 */
using System;
using RENSATO.SSM.Libraries;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using DataStructure = RENSATO.SSM.Libraries.DataStructure;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan   
    {
        #region DelegateFunction

        public delegate void CallbackEvent(EventObj eventObject);
        public delegate void CallbackRequest(RequestObj requestObject);
        #endregion

        #region 멤버변수

        private static readonly Logger logger = LogConfig.GET(typeof(SystemService));
        #endregion
        #region 이벤트 메소드
        /// <summary>
        /// Deletes each item in the event's data list from dataCenter. The foreach casts every item
        /// to Bookmark, so any other item type throws InvalidCastException. Unlike
        /// DeleteCameraBookmarkAll, this raises no events.
        /// </summary>
        private void Evt_DeleteBookmark(EventObj evtObj)
        {
            foreach (Bookmark obj in evtObj.m_lstData)
            {
                dataCenter.DeleteBookmark(obj);
            }
        }
        #endregion

        void DeleteCameraBookmarkAll(Guid cameraUuid)
        {
            // A null result means the camera has no bookmarks, and nothing happens.
            var vec = dataCenter.GetBookmarkByCameraUuid(cameraUuid);
            if (vec != null)
            {
                foreach (var bookmark in vec)
                {
                    dataCenter.DeleteBookmark(bookmark);

                    //bookmark event;;
                    EventObj eventObject = new EventObj((EVENT_TYPE)RENSATO.SSM.Libraries.DataStructure.CStdDefine.EVENT_TYPE.EVT_BOOKMARK_MANAGER, (SUB_EVENT_TYPE)RENSATO.SSM.Libraries.DataStructure.CStdDefine.EVENT_TYPE.SUB_EVT_DEL);
                    // Each deleted bookmark gets its own event carrying its Uuid, its ParentUuid
                    // and the bookmark itself, so listeners can tell which entry went away.
                    eventObject.m_Uuid = bookmark.Uuid;
                    eventObject.m_ParentUuid = bookmark.ParentUuid;
                    eventObject.m_lstData.Add(bookmark);

                    OnEventEx(eventObject, null);
                }
            }
        }
        
        /// <summary>
        /// Returns 0 when dataCenter or its SysInfo is not yet available, so callers never see a
        /// null access.
        /// </summary>
        public int nAutoLock
        {
            get
            {
                if (dataCenter != null)
                {
                    if (dataCenter.SysInfo != null)
                        return dataCenter.SysInfo.m_nAutoLock;
                }
                return 0;
            }
        }

        /// <summary>
        /// Uses the same 0 fallback as nAutoLock.
        /// </summary>
        public int nAutoLockType
        {
            get
            {
                if (dataCenter != null)
                {
                    if (dataCenter.SysInfo != null)
                        return dataCenter.SysInfo.m_nAutoLockType;
                }
                return 0;
            }
        }
    }

    public class ISystemInput : IManInput
    {
        public ISystemInput(BaseMan baseMan, MAN_TYPE nDestManType)
            : base()
        {
            m_nManType = MAN_TYPE.MAN_SYSTEM_SERVICE;
            m_nDestManType = nDestManType;

            m_BaseMan = baseMan;
        }
        /// <summary>
        /// Responses are not handled on the caller's thread; they are queued for the service's own
        /// message processing.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            (m_BaseMan as SystemService).PushMessage(ResObj);

            return ERROR_CODE.ERR_SUCCESS;
        }

        public override int OnEvent(EventObj EvtObj)
        {
            // Queued events are multi-viewer events and login events other than
            // main-server-changed. For example, a login event with that sub-command skips the
            // queue and is handled at once by m_BaseMan.OnEvent.
            if ((int)EvtObj.m_nCommand == (int)DataStructure.CStdDefine.EVENT_TYPE.EVT_OCXVIEWER_MUTI ||
                (EvtObj.m_nCommand == (EVENT_TYPE)DataStructure.CStdDefine.EVENT_TYPE.EVT_LOGIN && (int)EvtObj.m_nSubCommand != (int)DataStructure.CStdDefine.EVENT_TYPE.SUB_EVT_LOGIN_MAIN_SERVER_CHANGED))
            {
                (m_BaseMan as SystemService).PushMessage(EvtObj);
                return ERROR_CODE.ERR_SUCCESS;
            }
            // 이벤트 전달

            return m_BaseMan.OnEvent(EvtObj);
        }

        public override int OnMedia(MediaObj MedObj)
        {
            return m_BaseMan.OnMedia(MedObj);
        }

    }

    public class IViewInputSink : IManInputSink
    {
        public IViewInputSink(BaseMan baseMan, MAN_TYPE nDestManType)
        : base()
        {
            m_nManType = MAN_TYPE.MAN_SYSTEM_SERVICE;
            m_nDestManType = nDestManType;

            m_BaseMan = baseMan;
        }
        ~IViewInputSink()
        {
        }

        /// <summary>
        /// The request is passed by ref, so the base manager may fill in or replace it before the
        /// caller sees the result.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }

    public delegate uint DeleGetNextMediaID();
}
