/*
 * Supplies operating-system helpers to the system manager: starting a Windows service, killing
 * processes by executable name, and reacting when the system time zone changes. TimeChangeDetector
 * subscribes to SystemEvents.TimeChanged and forwards each event to a Dele_OnTimeChanged delegate.
 * SystemMan.OnTimeChanged compares base UTC offsets and has the static _sysMan instance request an
 * update. ISystemInput and IViewInputSink pass responses, events, media and requests straight to a
 * BaseMan and return its result. RecvData wraps a received response or event, tagged by kind.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        private static readonly Log log = Logs.GET(typeof(SystemMan));

        /// <summary>
        /// Keeps the result of Copy() on the object it is given. Only the field that matches the
        /// type is set, so NONE leaves both fields null.
        /// </summary>
        private class RecvData
        {
            public RECV_DATA_TYPE m_nType;
            public RequestObj m_ResObj;
            public EventObj m_EvtObj;

            public RecvData(RECV_DATA_TYPE type, Object obj)
            {
                m_nType = type;
                // The cast throws InvalidCastException if obj does not match the stated type.
                if (type == RECV_DATA_TYPE.RESPONSE) { m_ResObj = (RequestObj)obj; m_ResObj = m_ResObj.Copy(); }
                else if (type == RECV_DATA_TYPE.EVENT) { m_EvtObj = (EventObj)obj; m_EvtObj = m_EvtObj.Copy(); }
            }
        }
        private enum RECV_DATA_TYPE
        {
            NONE, RESPONSE, EVENT
        }

        private static Dictionary<Guid, long> _alarmOutAutoCtrlList = new Dictionary<Guid, long>();
        private static SystemMan _sysMan = null;
        /// <summary>
        /// Captured when the type is initialized; OnTimeChanged compares each new zone against it.
        /// </summary>
        private static TimeZoneInfo _curTimezoneInfo = TimeZoneInfo.Local;

        /// <summary>
        /// Returns 1 if the service is already running or starting, and 0 after a start or restart
        /// completes. It returns -1 on timeout or other failure, or the native Win32 error code
        /// when the failure wraps a Win32Exception. Each wait lasts up to 90 seconds, so a full
        /// restart can block for several minutes.
        /// </summary>
        public static int StartWin32Service(string strServiceName)
        {
            try
            {
                log.infof("SystemMan.StartWin32Service({0})", strServiceName);
                /* 서비스 검색 */
                ManagementPath _path = new ManagementPath(String.Format("Win32_Service.Name='{0}'", strServiceName));
                TimeSpan _secondsToWait = new TimeSpan(0, 0, 90);
                if (_path != null)
                {
                    using (ServiceController pController = new ServiceController())
                    {
                        pController.ServiceName = strServiceName;
                        switch (pController.Status)
                        {
                            case ServiceControllerStatus.StartPending:
                            case ServiceControllerStatus.Running:
                                return 1;
                            case ServiceControllerStatus.StopPending:
                            case ServiceControllerStatus.ContinuePending:
                            case ServiceControllerStatus.PausePending:
                            case ServiceControllerStatus.Paused:
                                // Start is not accepted until the service has reached Stopped, so
                                // the wait must finish before Start is called.
                                // A continue or pause transition is allowed to finish first, and a
                                // service already stopping is not sent another stop control.
                                if (pController.Status == ServiceControllerStatus.ContinuePending) pController.WaitForStatus(ServiceControllerStatus.Running, _secondsToWait);
                                else if (pController.Status == ServiceControllerStatus.PausePending) pController.WaitForStatus(ServiceControllerStatus.Paused, _secondsToWait);
                                if (pController.Status != ServiceControllerStatus.StopPending) pController.Stop();
                                pController.WaitForStatus(ServiceControllerStatus.Stopped, _secondsToWait);
                                pController.Start(); pController.WaitForStatus(ServiceControllerStatus.Running, _secondsToWait);
                                return 0;
                            case ServiceControllerStatus.Stopped:
                                pController.Start(); pController.WaitForStatus(ServiceControllerStatus.Running, _secondsToWait);
                                return 0;
                        }
                    }
                }
            }
            catch (System.ServiceProcess.TimeoutException toex)
            {
                // WaitForStatus throws this when its 90-second limit passes before the service
                // reaches the wanted status.
                log.exception(strServiceName, toex);
                return -1;
            }
            catch (Exception ex)
            {
                // ServiceController errors, such as a service name that does not exist, arrive as
                // an exception wrapping a Win32Exception. Its NativeErrorCode is returned in place
                // of -1.
                if (ex.InnerException is Win32Exception)
                {
                    Win32Exception win32Ex = ex.InnerException as Win32Exception;
                    log.exception(strServiceName, ex);
                    return (int)win32Ex.NativeErrorCode;
                }
                else
                {
                    return -1;
                }
            }
            return -1;
        }
        /// <summary>
        /// The process name comes from the path: "C:\\app\\foo.exe" becomes "foo.exe", then "foo".
        /// Every process with that name is then killed. The result is true in every case, even when
        /// nothing was killed or an error was logged.
        /// </summary>
        public static bool KillWin32Process(string strPathName)
        {
            string strFileName = null;
            string strWin32ProcessName = null;
            try
            {
                strFileName = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                // Without a '.', LastIndexOf gives -1, Substring throws, and the exception is
                // logged. Without a backslash, the whole path is treated as the file name.
                strWin32ProcessName = strFileName.Substring(0, strFileName.LastIndexOf("."));
                // An exception from one Kill leaves the loop, so any later processes in the list
                // are not killed.
                foreach (Process _prodsToKill in Process.GetProcessesByName(strWin32ProcessName))
                {
                    _prodsToKill.Kill();
                }
            }
            catch (Exception ex)
            {
                log.exception(strWin32ProcessName, ex);
            }
            return true;
        }

        /* 시스템의 시간대가 변경된 경우의 처리 */
        private static void OnTimeChanged()
        {
            // TimeZoneInfo caches the local zone, so the cache must be cleared before Local can
            // return the zone the system switched to.
            TimeZoneInfo.ClearCachedData();
            var _newTimezoneInfo = TimeZoneInfo.Local;

            // Only base offsets are compared. A move between two zones that both sit at +09:00
            // triggers no update.
            if (_curTimezoneInfo.BaseUtcOffset.Ticks != _newTimezoneInfo.BaseUtcOffset.Ticks)
            {
                // _curTimezoneInfo is reassigned here, so each later time change is compared
                // against the last zone that was reported.
                _sysMan.RequestUpdateTimezoneInfo();
                _curTimezoneInfo = _newTimezoneInfo;
            }
        }
    }

    /// <summary>
    /// SystemEvents raises TimeChanged when the user changes the system clock. The detector only
    /// relays that notice to the delegate given at construction.
    /// </summary>
    public class TimeChangeDetector
    {
        private Dele_OnTimeChanged _onTimeChangedSink;
        public TimeChangeDetector(Dele_OnTimeChanged onTimeChangedSink)
        {
            SystemEvents.TimeChanged += new EventHandler(OnTimeChanged);
            this._onTimeChangedSink = onTimeChangedSink;
        }

        /// <summary>
        /// Exceptions from the sink are swallowed here, so they never propagate back into the
        /// SystemEvents dispatch.
        /// </summary>
        private void OnTimeChanged(object sender, EventArgs e)
        {
            try
            {
                if (_onTimeChangedSink != null)
                {
                    _onTimeChangedSink.Invoke();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Marks itself as a MAN_SYSTEM input for the given destination manager and forwards every
    /// callback to m_BaseMan, returning its status unchanged.
    /// </summary>
    public class ISystemInput : IManInput
    {
        public ISystemInput(BaseMan baseMan, MAN_TYPE nDestManType)
        {
            this.m_nManType = MAN_TYPE.MAN_SYSTEM;
            this.m_nDestManType = nDestManType;
            m_BaseMan = baseMan;
        }

        public override int OnResponse(RequestObj ResObj)
        {
            return m_BaseMan.OnResponse(ResObj);
        }
        public override int OnEvent(EventObj EvtObj)
        {
            return m_BaseMan.OnEvent(EvtObj);
        }
        public override int OnMedia(MEDIA MedObj)
        {
            // A fixed message is logged on every media call before the frame is forwarded.
            Logs.GET(typeof(ISystemInput)).tari("이걸 봤다면, 아래 부분 복사해서 알려주세요.");
            
            return m_BaseMan.OnMedia(MedObj);
        }
    }

    /// <summary>
    /// Routes requests from the destination manager to m_BaseMan.
    /// </summary>
    public class IViewInputSink : IManInputSink
    {
        public IViewInputSink(BaseMan baseMan, MAN_TYPE nDestManType)
        {
            this.m_nManType = MAN_TYPE.MAN_SYSTEM;
            this.m_nDestManType = nDestManType;
            m_BaseMan = baseMan;
        }
        ~IViewInputSink()
        {
        }
        /// <summary>
        /// ReqObj is passed by ref, so any replacement or change made by m_BaseMan reaches the
        /// caller.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }

    public delegate void Del_TalkMediaData(Guid camChannelUuid, Guid componentUuid, CODEC_TYPE nCodec, Byte[] btFrame, REQ_TYPE reqType, TalkInfo talkInfo, MAN_TYPE reqMan);
    /// <summary>
    /// It takes no arguments, so a static parameterless method such as SystemMan.OnTimeChanged fits
    /// it.
    /// </summary>
    public delegate void Dele_OnTimeChanged();

}
