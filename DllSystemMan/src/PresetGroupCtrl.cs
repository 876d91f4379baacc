/*
 * Runs preset tours per camera. PresetGroupCtrlCenter keeps one PresetGroupController per camera
 * Uuid and forwards Add, Remove, Start, Stop and IsRunning to it while holding a lock on its
 * dictionary. Each controller owns a one-shot Timer that Start arms after m_nPresetDuration
 * seconds. At each tick it builds a PTZ request for the preset at the current index, sends it
 * through RequestEx with MAN_PTZ_CONTROL, advances the index cyclically and rearms itself while
 * running. Add on a known camera swaps the preset list in place, so the next tick uses the new
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.weldelor.objects;
using System.Threading;
using mediaserver.weldelor.log;




namespace DllSystemMan
{
	/// <summary>
	/// Preset Group 관리자
	/// </summary>
	class PresetGroupCtrlCenter : IDisposable
	{
		/*
		 * Preset Group 관리자
		 * Preset Group 1개당 Timer 1개 생성
		 * TiMer 호출시 해당 전송
		 */
		private IBaseMan m_ISysMan;
        private static readonly Log log = Logs.GET(typeof(PresetGroupCtrlCenter));
        /// <summary>
        /// One controller per camera Uuid; every access happens under a lock on this dictionary.
        /// </summary>
        private Dictionary<Guid, PresetGroupController> m_dicPresetGroupCtrl = new Dictionary<Guid, PresetGroupController>();

		public PresetGroupCtrlCenter(IBaseMan ISysMan)
		{
			m_ISysMan = ISysMan;
		}

		~PresetGroupCtrlCenter()
		{
			Dispose();
		}

		public void Dispose()
		{
			lock (m_dicPresetGroupCtrl)
			{
				if (m_dicPresetGroupCtrl.Count > 0)
				{
					foreach (KeyValuePair<Guid, PresetGroupController> keyvalue in m_dicPresetGroupCtrl)
					{
						keyvalue.Value.Dispose();
					}

					m_dicPresetGroupCtrl.Clear();
				}
			}
		}

		/// <summary>
		/// A new camera gets a controller that is not started, so Start must follow. For a known
		/// camera the timer and running state are kept, and only the settings and index change.
		/// </summary>
		public void Add(PresetGroupCtrl presetGroupCtrl)
		{
			// 사이멘틱을 걸고 Add 또는 Modify한다.
			lock (m_dicPresetGroupCtrl)
			{
                PresetGroupController pctrl;

				// 이미 등록된 카메라 일떄
				if (m_dicPresetGroupCtrl.ContainsKey(presetGroupCtrl.m_CamUuid) == true)
				{
					// 순서 변경
					if (m_dicPresetGroupCtrl.TryGetValue(presetGroupCtrl.m_CamUuid, out pctrl))
					{
						pctrl.m_presetGroupCtrl = presetGroupCtrl;
						pctrl.m_nNowPresetIdx = 0; // 처음으로 다시 돌림
					}
				}
				else
				{
					// 미 등록된 카메라 일떄
					// queue를 생성하고
					pctrl = new PresetGroupController(m_ISysMan, presetGroupCtrl);

					// 정보를 Add한다
					m_dicPresetGroupCtrl.Add(presetGroupCtrl.m_CamUuid, pctrl);
				}
			}
		}

		/// <summary>
		/// Disposing first stops the controller's timer before it leaves the map; an unknown Uuid
		/// does nothing.
		/// </summary>
		public void Remove(Guid camUuid)
		{
			// 사이멘틱을 걸고 Remove 한다.
			lock (m_dicPresetGroupCtrl)
			{
				// Remove 한다.
                PresetGroupController pctrl;
                if (m_dicPresetGroupCtrl.TryGetValue(camUuid, out pctrl))
                {
                    pctrl.Dispose();
                }
                m_dicPresetGroupCtrl.Remove(camUuid);
			}
		}

		public void Start(Guid camUuid)
		{
			// 사이멘틱을 걸고 Start한다.
			lock (m_dicPresetGroupCtrl)
			{
				// 찾아서
				PresetGroupController pctrl;
				if (m_dicPresetGroupCtrl.TryGetValue(camUuid, out pctrl))
				{
					pctrl.Start();
					return;
				}

				log.warnf("PresetGroupControlMan::Start() : Invalid camera Uuid({0})", camUuid);
			}
		}

        /// <summary>
        /// False for an unregistered camera.
        /// </summary>
        public bool IsRunning(Guid camUuid)
        {
            lock (m_dicPresetGroupCtrl)
            {
                PresetGroupController pctrl;
                if (m_dicPresetGroupCtrl.TryGetValue(camUuid, out pctrl))
                {
                    return pctrl.IsRunning();
                }
            }
            return false;
        }

		public void Stop(Guid camUuid)
		{
			// 사이멘틱을 걸고 Stop한다.
			lock (m_dicPresetGroupCtrl)
			{
				// 찾아서
				PresetGroupController pctrl;
				if (m_dicPresetGroupCtrl.TryGetValue(camUuid, out pctrl))
				{
					pctrl.Stop();
					return;
				}

				log.warnf("PresetGroupControlMan::Stop() : Invalid camera Uuid({0})", camUuid);
			}
		}
	}

    /// <summary>
    /// Camera별 Preset Group Controller
    /// </summary>
    class PresetGroupController : IDisposable
    {
        private IBaseMan m_ISysMan;
        private static readonly Log log = Logs.GET(typeof(PresetGroupController));

        /// <summary>
        /// Replaced by Add while the timer may be active; the callback reads it afresh at each
        /// tick.
        /// </summary>
        public PresetGroupCtrl m_presetGroupCtrl; // 시간 + Preset 번호
        /// <summary>
        /// One-shot: each Change uses period 0, and the callback rearms it.
        /// </summary>
        public Timer m_CtrlTimer;
        /// <summary>
        /// Position in the preset list, advanced modulo the list count at each tick.
        /// </summary>
        public int m_nNowPresetIdx;
        private bool bRunning;

        public PresetGroupController(IBaseMan ISysMan, PresetGroupCtrl presetGroupCtrl)
        {
            m_ISysMan = ISysMan;
            m_presetGroupCtrl = presetGroupCtrl;
            // Created without a due time, so it does not fire until Start.
            m_CtrlTimer = new Timer(PresetGroupControlTimer);
        }

        ~PresetGroupController()
        {
            Dispose();
        }

        public void Dispose()
        {
            Stop();

            if (m_CtrlTimer != null)
            {
                m_CtrlTimer.Dispose();
                m_CtrlTimer = null;
            }
        }

        /// <summary>
        /// Calling Start again restarts the countdown from the first preset. With a duration of 10,
        /// the first tick comes after 10000 ms.
        /// </summary>
        public void Start()
        {
            m_nNowPresetIdx = 0;
            bRunning = true;

            m_CtrlTimer.Change(m_presetGroupCtrl.m_nPresetDuration * 1000, 0);
        }

        public void Stop()
        {
            bRunning = false;

            if (m_CtrlTimer != null)
            {
                // Disables further ticks. A callback already running still finishes, but its
                // finally block sees bRunning false and does not rearm.
                m_CtrlTimer.Change(-1, -1);
            }
        }

        public bool IsRunning()
        {
            return bRunning;
        }

        private void PresetGroupControlTimer(object obj)
        {
            try
            {
                // 현재 상태를 잡는다
                Guid guidCamUuid = m_presetGroupCtrl.m_CamUuid;

                // 프리셋 인덱스를 뽑아옴
                List<int> lstPresetIdx = new List<int>(m_presetGroupCtrl.m_lstPresetIdx);
                if (lstPresetIdx.Count == 0)
                {
                    // 뽑을 만한 게 없으면..
                    log.warnf("PresetGroupControlTimer : Uuid({0}) SSMTourIdx({1}/{2}) Preset Count 0", guidCamUuid, m_nNowPresetIdx, lstPresetIdx.Count);
                    // The finally block still rearms, so an empty list is checked again at each
                    // interval.
                    return;
                }

                // Now 프리셋 인덱스로 Seek해서 congtent를 만들어서 DataCenter에 요청을 해준다.
                RequestObj obReqObj = new RequestObj(REQ_TYPE.REQ_PTZ);

                // Ptz Obj 샐셩
                PtzCtrl objPtzCtrl = new PtzCtrl();

                // Ptz 설정 내용
                objPtzCtrl.Uuid = guidCamUuid;

                // Item을 생성하여
                PtzCtrl.ListItem objItem = new PtzCtrl.ListItem();

                // Now idx에 해당 하는 프리셋 호출
                objItem.m_nIndex = (uint)lstPresetIdx[m_nNowPresetIdx];

                // 프리셋 번호가 1이상이면
                if (objItem.m_nIndex > 0)
                {
                    // 프리셋 Assign
                    objPtzCtrl.m_nCommand = PTZ_COMMAND.PTZ_CMD_ASSIGN_PRESET; // 시구간 프리셋 ptz 패킷 작성
                    objPtzCtrl.m_nAction = PTZ_ACTION.PTZ_ACT_ASSIGN_PRESET_MOVE; // 시구간 프리셋 ptz 패킷 작성
                }
				else
				{
					// 프리셋 Stop
					objPtzCtrl.m_nCommand = PTZ_COMMAND.PRESET_STOP;
					objPtzCtrl.m_nAction = PTZ_ACTION.PTZ_ACT_PRESET_STOP;
				}

                // 제어할 PTZ 명령에 PTZ Preset을 세팅
                objPtzCtrl.m_lstItem.Add(objItem);

                log.infof("[INFO] PresetGroupControlTimer : Uuid({0}) SSMTourIdx({1}/{2}) PtzPreset({3})", guidCamUuid, m_nNowPresetIdx, lstPresetIdx.Count, objItem.m_nIndex);

                // 인덱스 증가
                m_nNowPresetIdx = (m_nNowPresetIdx + 1) % lstPresetIdx.Count;

                // data 구성 후
                obReqObj.m_lstData.Add(objPtzCtrl);

                // PTZ 제어
                m_ISysMan.RequestEx(ref obReqObj, MAN_TYPE.MAN_PTZ_CONTROL);
                return;
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            finally
            {
                // 작업 끝나면 타이머 다시 시작함
                if (bRunning)
                {
                    m_CtrlTimer.Change(m_presetGroupCtrl.m_nPresetDuration * 1000, 0);
                }
            }
        }
    }
}
