/*
 * Provides a manager base class that links managers through paired input and sink objects, plus a
 * queued message pump. BaseMan keeps two registries: IManInput objects used to send requests and
 * IManInputSink objects used to deliver responses and events, each found by destination manager
 * type. IManInputSink.AcceptInput cross-wires a pair: the input's Request delegate calls the
 * sink's Request, and the sink's OnResponse, OnEvent and OnMedia delegates call the input's
 * handlers. RequestEx records the caller's type on the request before forwarding it, and
 * OnResponseEx pops that type to choose the sink for the reply. Independently, PushMessage feeds a
 * queue that a background thread, started by StartMsgThread, drains into the abstract OnResponse
 * and OnEvent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure.Object;
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediaserver.weldelor.units;
using RENSATO.SSM.MediaServer.Library;

namespace RENSATO.SSM.Libraries.DataStructure.IManager
{
    /// <summary>
    /// Subclasses supply the abstract service and request handlers and set m_nManType, which is the
    /// default identity used for routing and for GetManID.
    /// </summary>
    public abstract class BaseMan : IBaseMan, IDisposable
    {
        private static readonly Log log = Logs.GET(typeof(BaseMan));

        protected MAN_TYPE	m_nManType;
        protected SERVICE_STATUS m_nStatus;
        /// <summary>
        /// Keeps the pump loop running; StartMsgThread sets it and StopMsgThread clears it.
        /// </summary>
        private bool		m_bInit;

        /// <summary>
        /// Both registries are guarded by locking the list objects themselves, and every method
        /// that reads or changes them takes that lock.
        /// </summary>
        private List<IManInput>		m_lstInput				= new List<IManInput>();
        private List<IManInputSink>	m_lstInputSink			= new List<IManInputSink>();

        /// <summary>
        /// Pending RequestObj and EventObj messages, guarded by its own lock, filled by PushMessage
        /// and drained by the pump thread.
        /// </summary>
        private Queue<object>		m_lstMsgQueue			= new Queue<object>();
        private Thread		        m_hMsgThread;


        //#####################################################################################################
        // interface
        #region interface
        public abstract int AcceptInput(IManInput Input);
        public abstract int ServiceStart();
        public abstract int ServiceStop();
        public abstract int Request(ref RequestObj ReqObj);
        public abstract int OnResponse(RequestObj ResObj);
        public abstract int OnEvent(EventObj EvtObj);
        #endregion
        //#####################################################################################################


        //#####################################################################################################
        // interface
        #region property : Man
        public MAN_TYPE ManType { get { return m_nManType; } }
        public SERVICE_STATUS Status { get { return m_nStatus; } set { m_nStatus = value; } }
        #endregion
        //#####################################################################################################


        //--------------------------------------------------------------------
        // Dispose
        //
        ~BaseMan()
        {
            // The finalizer only empties the registries and leaves the message thread alone.
            lock (m_lstInput) 
                m_lstInput.Clear();
            lock (m_lstInputSink) 
                m_lstInputSink.Clear();
        }

        //--------------------------------------------------------------------
        // Dispose
        //
        public void Dispose()
        {
            // Dispose only suppresses the finalizer; the registries and any running message thread
            // stay as they are.
            GC.SuppressFinalize(this);
        }
        #region function : IManInput, IManInputSink
        //--------------------------------------------------------------------
        // ManRequest
        //
        public virtual int RequestEx(ref RequestObj ReqObj, MAN_TYPE nManType)
        {
            // Uses the first input whose destination type matches; with none registered the call
            // returns PARSER_FAIL and the request is not touched.
            IManInput IInput = null;
            if ((IInput = GetInput(nManType)) == null)
                return (int)APIErr.PARSER_FAIL;    // No Input

            // The caller's type is pushed before forwarding so the reply path can find it: if a
            // manager of type A sends here, OnResponseEx later pops A and answers through the sink
            // whose DestManType is A.
            ReqObj.PushRequestor(m_nManType);
            return IInput.Request(ref ReqObj);
        }

        //--------------------------------------------------------------------
        // ManResponse
        //
        public virtual int OnResponseEx(RequestObj ResObj)
        {
            MAN_TYPE nManType = MAN_TYPE.NONE;
            // A negative result means no requestor is left on the object, reported as
            // NOT_FOUND_REQUESTOR.
            if (ResObj.PopRequestor(ref nManType) < 0)
                return (int)APIErr.NOT_FOUND_REQUESTOR;

            IManInputSink IInputSink = null;
            // Only the first sink for that type gets the response, whereas events go to every
            // matching sink.
            if ((IInputSink = GetInputSink(nManType)) == null)
                return (int)APIErr.PARSER_FAIL;     // No Input sink

            return IInputSink.OnResponse(ResObj);
        }

        //--------------------------------------------------------------------
        // ManEvent
        //
        public virtual int OnEventEx(EventObj EvtObj, List<MAN_TYPE> lstManType)
        {
            // Skipping applies only to commands other than ADD_OBJECT and DELETE_OBJECT; add and
            // delete events always reach every chosen sink.
            bool bEventSkip = false;
            if (EvtObj.m_nCommand != EVENT_TYPE.DELETE_OBJECT && EvtObj.m_nCommand != EVENT_TYPE.ADD_OBJECT)
            {
                foreach (BaseObject bObj in EvtObj.m_lstData)
                {
                    // Only CHANNEL and COMPONENT objects are checked, and each is cast to Unit for
                    // its temp parameters.
                    if (bObj.DataType == BaseObject.ObjectType.CHANNEL || bObj.DataType == BaseObject.ObjectType.COMPONENT)
                    {
                        // && binds tighter than ||, so an object is skipped when SKIP_SEND_EVENT
                        // is "1", or when Units has no channel for its Uuid whatever the flag
                        // says; the first such object stops the scan.
                        if (((Unit)bObj).m_lstTempParam.ContainsKey(DataCenter.TEMP_PARAM_KEY.SKIP_SEND_EVENT) &&
                            ((Unit)bObj).m_lstTempParam[DataCenter.TEMP_PARAM_KEY.SKIP_SEND_EVENT] == "1" ||
                            Units.inst().GetChannel(bObj.Uuid) == null)
                        {
                            log.infof("EVENT[{0}/{1}] Object(Uuid : {0}, TypeName : {1}) is null or Event Skip Condition - Event Sending skip", 
                                bObj.Uuid, bObj.TypeName);
                            bEventSkip = true;

                            break;
                        }
                    }
                }
            }

            // A null type list means broadcast to all sinks; the snapshot is taken under the lock
            // so OnEvent calls run outside it and registry changes during delivery cannot break
            // the loop.
            if (lstManType == null)
            {
                IManInputSink[] arrInputSink = null;
                lock (m_lstInputSink)
                {
                    arrInputSink = new IManInputSink[m_lstInputSink.Count];
                    m_lstInputSink.CopyTo(arrInputSink, 0);
                }

                foreach (IManInputSink IInputSink in arrInputSink)
                {
                   // Reduces to "not skipped, or the sink's destination manager is SM_MAN", so
                   // skipped events still reach SM_MAN sinks.
                   if(!bEventSkip || bEventSkip && IInputSink.DestMan.GetManType() == MAN_TYPE.SM_MAN)
                       IInputSink.OnEvent(EvtObj);
                }
            }
            else
            {
                foreach (MAN_TYPE nManType in lstManType)
                {
                    List<IManInputSink> lstInputSink = null;
                    // The base GetInputSinkList returns an empty list rather than null, so a type
                    // with no sinks simply delivers nothing; a type listed twice delivers twice.
                    if ((lstInputSink = GetInputSinkList(nManType)) == null)
                        continue;

                    foreach (IManInputSink IInputSink in lstInputSink)
                    {
                        if (!bEventSkip || bEventSkip && IInputSink.DestMan.GetManType() == MAN_TYPE.SM_MAN)
                            IInputSink.OnEvent(EvtObj);
                    }
                }
            }

            // Returns NO_ERROR whether the event was delivered, skipped or had no receivers.
            return (int)APIErr.NO_ERROR;
        }

        //--------------------------------------------------------------------
        // ManMedia
        //
        public virtual int OnMedia(MEDIA MedObj)
        {
            // Managers that handle media override this; the base refuses with UNSUPPORTED_API.
            return (int)APIErr.UNSUPPORTED_API;
        }

        //--------------------------------------------------------------------
        // Register interface ( manager )
        //
        public void AddInput(IManInput Input)
        {
            // No duplicate check, so registering the same input twice makes it appear twice in
            // lookups and copies.
            lock (m_lstInput)
                m_lstInput.Add(Input);
        }

        public void AddInputSink(IManInputSink InputSink)
        {
            lock (m_lstInputSink)
                m_lstInputSink.Add(InputSink);
        }

        //--------------------------------------------------------------------
        // Delete Interface
        //
        public void DeleteInput(MAN_TYPE nDestType)
        {
            // Removes only the first match and returns immediately, which also avoids continuing a
            // foreach over a list it has just changed, which would throw.
            lock (m_lstInput)
                foreach (IManInput Input in m_lstInput)
                    if (Input.DestManType == nDestType)
                    {
                        m_lstInput.Remove(Input);
                        return;
                    }
        }
        public void DeleteInputSink(MAN_TYPE nDestType)
        {
            lock (m_lstInputSink)
                foreach (IManInputSink InputSink in m_lstInputSink)
                    if (InputSink.DestManType == nDestType)
                    {
                        m_lstInputSink.Remove(InputSink);
                        return;
                    }
        }

        /// <summary>
        /// Matches by the destination manager's ID instead of type, for when several sinks share
        /// one destination type.
        /// </summary>
        public void DeleteInputSinkEx(uint nDestManID)
        {
            lock (m_lstInputSink)
                foreach (IManInputSink InputSink in m_lstInputSink)
                    if (InputSink.DestManID == nDestManID)
                    {
                        m_lstInputSink.Remove(InputSink);
                        return;
                    }
        }

        public void ClearInput()
        {
            lock (m_lstInput)
                m_lstInput.Clear();
        }

        public void ClearInputSink()
        {
            lock (m_lstInputSink)
                m_lstInputSink.Clear();
        }

        //--------------------------------------------------------------------
        // Lookup Interface
        //
        public List<IManInput> GetInputList()
        {
            // Returns a copy made under the lock, so callers can iterate while other threads
            // change the registry.
            List<IManInput> lstInput = null;

            lock (m_lstInput)
                lstInput = m_lstInput.ToList();

            return lstInput;
        }
        public List<IManInputSink> GetInputSinkList()
        {
            List<IManInputSink> lstInputSink = null;

            lock (m_lstInputSink)
                lstInputSink = m_lstInputSink.ToList();

            return lstInputSink;
        }
        /// <summary>
        /// First match wins; later inputs with the same destination type are never used by
        /// RequestEx.
        /// </summary>
        public virtual IManInput GetInput(MAN_TYPE nDestType)
        {
            lock (m_lstInput)
                foreach (IManInput Input in m_lstInput)
                    if (Input.DestManType == nDestType)
                        return Input;

            return null;
        }
        public virtual IManInputSink GetInputSink(MAN_TYPE nDestType)
        {
            lock (m_lstInputSink)
                foreach (IManInputSink InputSink in m_lstInputSink)
                    if (InputSink.DestManType == nDestType)
                        return InputSink;

            return null;
        }
        /// <summary>
        /// Collects every sink for the type into a new list, so callers iterate outside the lock.
        /// </summary>
        public virtual List<IManInputSink> GetInputSinkList(MAN_TYPE nDestType)
        {
            List<IManInputSink> lstInputSink = new List<IManInputSink>();

            lock (m_lstInputSink)
                foreach (IManInputSink InputSink in m_lstInputSink)
                    if (InputSink.DestManType == nDestType)
                        lstInputSink.Add(InputSink);

            return lstInputSink;
        }

        public virtual IManInputSink GetInputSinkEx(uint nDestManID)
        {
            lock (m_lstInputSink)
                foreach (IManInputSink InputSink in m_lstInputSink)
                    if (InputSink.DestManID == nDestManID)
                        return InputSink;

            return null;
        }
        #endregion


        #region function : Message thread
        //--------------------------------------------------------------------
        // Start or Stop Message Thread
        //
        public void StartMsgThread()
        {
            // Stopping first keeps at most one pump running from this method, and also empties the
            // queue, so messages pushed before a restart are discarded.
            StopMsgThread();

            m_hMsgThread = new Thread(Thread_PumpMessage);
            // The flag is set before Start so the new thread does not see false and exit at once.
            m_bInit = true;
            m_hMsgThread.Start();
        }
        public void StopMsgThread()
        {
            m_bInit = false;

            // Waits up to 5000 ms for the loop to notice the cleared flag, then aborts the thread
            // and waits for it to end.
            if (m_hMsgThread != null && !m_hMsgThread.Join(5000) && m_hMsgThread.IsAlive)  // 5 seconds
            {
                m_hMsgThread.Abort();
                m_hMsgThread.Join();
            }

            m_hMsgThread = null;

            // Messages still queued at stop are dropped, not processed.
            lock (m_lstMsgQueue)
                m_lstMsgQueue.Clear();
        }

        //--------------------------------------------------------------------
        // Thread pumping message
        //
        private void Thread_PumpMessage()
        {
            object msg = null;
            try
            {
                while (m_bInit)
                {
                    // Polling pump: each outer pass sleeps 2 ms and each message is followed by at
                    // least 1 ms, so the thread handles no more than about one message per
                    // millisecond.
                    Thread.Sleep(2);
                    while (m_bInit && (msg = PopMessage()) != null)
                    {
                        // Exact type comparison, so subclasses of RequestObj or EventObj and any
                        // other object are dequeued and dropped without being handled.
                        if (msg.GetType() == typeof(RequestObj))
                            OnResponse((RequestObj)msg);
                        else if (msg.GetType() == typeof(EventObj))
                            OnEvent((EventObj)msg);

                        Thread.Sleep(1);
                    }
                }
            }
            catch (ThreadAbortException e)
            {
                // An abort from StopMsgThread is logged and ends the thread.
                Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_PumpMessage : {1}", this.GetType(), e.Message));
            }
            catch (Exception e)
            {
                // The message that threw was already dequeued and is lost; if the pump should
                // still run, a new thread replaces m_hMsgThread, so StopMsgThread waits on the
                // replacement.
                Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_PumpMessage : {1}", this.GetType(), e.Message));

                // restart thread
                if (m_bInit == true)
                {
                    m_hMsgThread = new Thread(Thread_PumpMessage);
                    m_hMsgThread.Start();
                }
            }
        }
        /// <summary>
        /// Can be called before the pump starts, but StartMsgThread clears anything queued before
        /// it.
        /// </summary>
        public void PushMessage(object msg)
        {
            lock (m_lstMsgQueue)
                m_lstMsgQueue.Enqueue(msg);
        }
        private object PopMessage()
        {
            object msg = null;
            lock (m_lstMsgQueue)
            {
                // An empty queue yields null; a null that was pushed is dequeued and also ends the
                // inner loop, so it is lost.
                if (m_lstMsgQueue.Count == 0)
                    return null;

                msg = m_lstMsgQueue.Dequeue();
            }

            return msg;
        }
        #endregion
        #region utility
        public uint GetNextSeqID()
        {
            // Sequence numbers come from CommUtil, so every manager draws from that counter rather
            // than keeping its own.
            return CommUtil.GetNextSeqID();
        }
        public virtual MAN_TYPE GetManType() { return m_nManType; }
        /// <summary>
        /// By default the ID is the manager type cast to uint, so two managers of one type share an
        /// ID unless a subclass overrides this.
        /// </summary>
        public virtual uint GetManID() { return (uint)m_nManType; }
        #endregion
    }

    //-----------------------------------------------------------------------
    // Abstract Manager
    //
    public abstract class IManInput : MarshalByRefObject
    {
        //--------------------------------------------------------------------
        // interface
        //
        public abstract int OnResponse(RequestObj ResObj);
        public abstract int OnEvent(EventObj EvtObj);

        /// <summary>
        /// The sending half of a link: AcceptInput sets Request to the peer sink's Request, and the
        /// peer calls back into OnResponse, OnEvent and OnMedia.
        /// </summary>
        public MAN_TYPE ManType { get { return m_nManType; } set { m_nManType = value; } }
        public MAN_TYPE DestManType { get { return m_nDestManType; } set { m_nDestManType = value; } }
        /// <summary>
        /// Set only by the constructor that takes a manager; the parameterless constructor leaves
        /// it null, and AcceptInput copies it into the sink as DestMan.
        /// </summary>
        public IBaseMan Man { get { return m_BaseMan; } }

        //--------------------------------------------------------------------
        // member variable
        //
        public DeleRequest Request;
        protected MAN_TYPE m_nManType;
        protected MAN_TYPE m_nDestManType;
        protected IBaseMan m_BaseMan;

        //--------------------------------------------------------------------
        // construct
        //
        public IManInput() { }
        public IManInput(IBaseMan IMan)
        {
            m_BaseMan = IMan;
        }
        /// <summary>
        /// The default accepts media and returns NO_ERROR, unlike BaseMan.OnMedia, which returns
        /// UNSUPPORTED_API.
        /// </summary>
        public virtual int OnMedia(MEDIA MedObj)
        {
            return (int)APIErr.NO_ERROR;
        }
    }
    //-----------------------------------------------------------------------
    // Abstract Manager
    //
    public abstract class IManInputSink : MarshalByRefObject
    {
        //--------------------------------------------------------------------
        // interface
        //
        public DeleOnResponse OnResponse;
        /// <summary>
        /// These delegates stay null until AcceptInput binds them to an input's handlers.
        /// </summary>
        public DeleOnEvent OnEvent;
        public OnMedia OnMedia;

        public abstract int Request(ref RequestObj ReqObj);

        public MAN_TYPE ManType { get { return m_nManType; } set { m_nManType = value; } }
        public MAN_TYPE DestManType { get { return m_nDestManType; } set { m_nDestManType = value; } }
        /// <summary>
        /// Reads the manager that AcceptInput stored, so it needs a completed AcceptInput; ManID
        /// instead needs the constructor that takes a manager.
        /// </summary>
        public uint DestManID { get { return m_DestBaseMan.GetManID(); } }
        public uint ManID { get { return m_BaseMan.GetManID(); } }
        public IBaseMan DestMan { get { return m_DestBaseMan; } }

        //--------------------------------------------------------------------
        // member variable
        //
        protected MAN_TYPE m_nManType;
        protected MAN_TYPE m_nDestManType;
        protected IBaseMan m_BaseMan;
        protected IBaseMan m_DestBaseMan;
        
        //--------------------------------------------------------------------
        // construct
        //
        public IManInputSink() { }
        public IManInputSink(IBaseMan IMan)
        {
            m_BaseMan = IMan;
        }

        //--------------------------------------------------------------------
        // Accept Input
        //
        public int AcceptInput(IManInput Input)
        {
            // Cross-wires the pair: requests on the input go to this sink's Request, and
            // responses, events and media on this sink go back to the input.
            Input.Request = new DeleRequest(Request);
            OnResponse = new DeleOnResponse(Input.OnResponse);
            OnEvent = new DeleOnEvent(Input.OnEvent);
            OnMedia = new OnMedia(Input.OnMedia);

            // Each side records the other's type, so BaseMan lookups by destination type find this
            // sink under the input's type and the input under this sink's type.
            DestManType = Input.ManType;
            Input.DestManType = ManType;
            m_DestBaseMan = Input.Man;

            return (int)APIErr.NO_ERROR;
        }
    }
}
