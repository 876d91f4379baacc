/*
 * Base class for a manager that exchanges requests, responses and events with peer managers
 * through two registered lists: inputs, used to send requests to another manager type, and input
 * sinks, used to deliver responses and events back. RequestEx records this manager's type on the
 * request with PushRequestor before handing it to the matching input. OnResponseEx reads a type
 * back with PopRequestor and routes the response to the sink for that type. Two background threads
 * drain separate queues of RequestObj and EventObj messages into the abstract OnResponse and
 * OnEvent. PushMessage accepts messages only after StartMsgThread has set the shared m_bInit flag
 * and created the response thread; StopMsgThread clears the flag, waits for both threads and
 * empties both queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RENSATO.SSM.Libraries.DataStructure.IManager
{
    public abstract class BaseMan : IBaseMan, IDisposable
    {
        #region 클래스 변수
        /// <summary>
        /// Identity of this manager, set by subclasses; RequestEx records it as the requestor, and
        /// GetManID turns it into the numeric ID that sinks compare against.
        /// </summary>
        protected MAN_TYPE m_nManType;
        protected SERVICE_STATUS m_nStatus;

        /// <summary>
        /// Each list is guarded by locking the list object itself, and every read or write below
        /// takes that lock; lookups by type return the first registered match.
        /// </summary>
        private List<IManInput> m_lstInput = new List<IManInput>();
        /// <summary>
        /// Several sinks may share one DestManType: GetInputSinkList(type) returns all of them,
        /// while GetInputSink returns only the first.
        /// </summary>
        private List<IManInputSink> m_lstInputSink = new List<IManInputSink>();
        /// <summary>
        /// Shared run flag read by both pump loops and by PushMessage; clearing it makes both loops
        /// exit after their current message.
        /// </summary>
        private bool m_bInit = false;

        protected Thread m_hResponseMsgThread = null;
        protected Thread m_hEvenObjMsgThread = null;

        /// <summary>
        /// Holds only messages whose runtime type is exactly RequestObj; events go to the separate
        /// queue below, so a slow OnResponse does not hold up events.
        /// </summary>
        protected Queue<object> m_lstResponseMsgQueue = new Queue<object>();
        protected Queue<object> m_lstEventObjMsgQueue = new Queue<object>();

        public MAN_TYPE ManType
        {
            get { return m_nManType; }
        }
        
        public SERVICE_STATUS Status
        {
            get { return m_nStatus; }
            set { m_nStatus = value; }
        }
        #endregion

        #region Abstract interface
        public abstract int AcceptInput(IManInput Input);
        public abstract int ServiceStart();
        public abstract int ServiceStop();
        public abstract int Request(ref RequestObj ReqObj);
        public abstract int OnResponse(RequestObj ResObj);
        public abstract int OnEvent(EventObj EvtObj);
        #endregion

        #region Destructor
        /// <summary>
        /// Only the finalizer clears the lists. Dispose stops the message threads and suppresses
        /// finalization, so after Dispose the lists stay filled.
        /// </summary>
        ~BaseMan()
        {
            lock (m_lstInput) m_lstInput.Clear();
            lock (m_lstInputSink) m_lstInputSink.Clear();
        }

        /// <summary>
        /// May block for up to about 7 seconds: StopMsgThread waits 5000 ms for the response thread
        /// and then 2000 ms for the event thread before aborting either one.
        /// </summary>
        public void Dispose()
        {
            StopMsgThread();
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Service interface
        /// <summary>
        /// Returns 260 when no input is registered for nManType; otherwise the result of the
        /// input's Request. For example, calling RequestEx(ref r, B) from manager A pushes A's type
        /// onto r and sends r through the input whose DestManType is B.
        /// </summary>
        public virtual int RequestEx(ref RequestObj ReqObj, MAN_TYPE nManType)
        {
            IManInput Input = null;
            if ((Input = GetInput(nManType)) == null) return 260;
            ReqObj.PushRequestor(m_nManType);
            return Input.Request(ref ReqObj);
        }

        public virtual int OnResponseEx(RequestObj ResObj)
        {
            MAN_TYPE nManType = MAN_TYPE.NONE;
            IManInputSink InputSink = null;
            // Returns 259 when PopRequestor reports a negative result and 260 when no sink matches
            // the type it returns; the response goes only to the first sink of that type.
            if (ResObj.PopRequestor(ref nManType) < 0) return 259;
            if ((InputSink = GetInputSink(nManType)) == null) return 260;
            return InputSink.OnResponse(ResObj);
        }

        public virtual int OnEventEx(EventObj EvtObj, List<MAN_TYPE> lstManType)
        {
            // A null list broadcasts to every sink. The array copy lets sinks be called without
            // holding the lock, so a callback that adds or removes sinks neither blocks nor
            // invalidates the loop.
            if (lstManType == null)
            {
                IManInputSink[] arrInputSink = null;
                lock (m_lstInputSink)
                {
                    arrInputSink = new IManInputSink[m_lstInputSink.Count];
                    m_lstInputSink.CopyTo(arrInputSink, 0);
                }
                foreach (IManInputSink InputSink in arrInputSink)
                {   
                    InputSink.OnEvent(EvtObj);
                }
            }
            else
            {
                // Each listed type reaches all sinks of that type, so a type listed twice is
                // delivered twice and an empty list delivers nothing; the sinks' results are
                // ignored, and this method returns 0 in every case.
                foreach (MAN_TYPE nManType in lstManType)
                {
                    List<IManInputSink> lstInputSink = GetInputSinkList(nManType);
                    if (lstInputSink != null)
                    {
                        foreach (IManInputSink InputSink in lstInputSink)
                        {
                            InputSink.OnEvent(EvtObj);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The one-argument form sends the event to every sink, as a null list does.
        /// </summary>
        public int OnEventEx(EventObj EvtObj)
        {
            return OnEventEx(EvtObj, null);
        }

        public virtual int OnMedia(MediaObj MedObj)
        {
            // Media is not handled by default; subclasses override this to return something other
            // than 258.
            return 258;
        }
        #endregion

        #region Service manager
        public void AddInput(IManInput Input)
        {
            lock (m_lstInput)
            {
                m_lstInput.Add(Input);
            }
        }

        public void AddInputSink(IManInputSink InputSink)
        {
            lock (m_lstInputSink)
            {
                m_lstInputSink.Add(InputSink);
            }
        }

        /// <summary>
        /// Removes only the first input with this destination type. The break is required because
        /// removing from a list inside its foreach would make the next iteration throw
        /// InvalidOperationException.
        /// </summary>
        public void DeleteInput(MAN_TYPE nDestType)
        {
            lock (m_lstInput)
            {
                foreach (IManInput Input in m_lstInput)
                {
                    if (Input.DestManType == nDestType)
                    {
                        m_lstInput.Remove(Input);
                        break;
                    }
                }
            }
        }

        public void DeleteInputSink(MAN_TYPE nDestType)
        {
            lock (m_lstInputSink)
            {
                foreach (IManInputSink InputSink in m_lstInputSink)
                {
                    if (InputSink.DestManType == nDestType)
                    {
                        m_lstInputSink.Remove(InputSink);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matches on DestManID, which asks the manager attached by AcceptInput for its ID.
        /// </summary>
        public void DeleteInputSinkEx(uint nDestManID)
        {
            lock (m_lstInputSink)
            {
                foreach (IManInputSink InputSink in m_lstInputSink)
                {
                    if (InputSink.DestManID == nDestManID)
                    {
                        m_lstInputSink.Remove(InputSink);
                        break;
                    }
                }
            }
        }
        
        public void ClearInput()
        {
            lock (m_lstInput)
            {
                m_lstInput.Clear();
            }
        }

        public void ClearInputSink()
        {
            lock (m_lstInputSink)
            {
                m_lstInputSink.Clear();
            }
        }

        /// <summary>
        /// Returns a copy, so callers can iterate it while other threads add or remove inputs.
        /// </summary>
        public List<IManInput> GetInputList()
        {
            List<IManInput> lstInput = null;
            lock (m_lstInput)
            {
                lstInput = m_lstInput.ToList();
            }
            return lstInput;
        }

        public List<IManInputSink> GetInputSinkList()
        {
            List<IManInputSink> lstInputSink = null;
            lock (m_lstInputSink)
            {
                lstInputSink = m_lstInputSink.ToList();
            }
            return lstInputSink;
        }

        public virtual IManInput GetInput(MAN_TYPE nDestType)
        {
            MAN_TYPE type = MAN_TYPE.NONE;
            lock (m_lstInput)
            {
                foreach (IManInput Input in m_lstInput)
                {
                    type = Input.DestManType;
                    if (type == nDestType) return Input;
                }
            }
            return null;
        }

        public virtual IManInputSink GetInputSink(MAN_TYPE nDestType)
        {
            lock (m_lstInputSink)
            {
                foreach (IManInputSink InputSink in m_lstInputSink)
                {
                    if (InputSink.DestManType == nDestType) return InputSink;
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns a new list, which is empty when no sink has this type, never null.
        /// </summary>
        public virtual List<IManInputSink> GetInputSinkList(MAN_TYPE nDestType)
        {
            List<IManInputSink> lstInputSink = new List<IManInputSink>();
            lock (m_lstInputSink)
            {
                foreach (IManInputSink InputSink in m_lstInputSink)
                {
                    if (InputSink.DestManType == nDestType)
                        lstInputSink.Add(InputSink);
                }
            }
            return lstInputSink;
        }

        public virtual IManInputSink GetInputSinkEx(uint nDestManID)
        {
            lock (m_lstInputSink)
            {
                foreach (IManInputSink InputSink in m_lstInputSink)
                {
                    if (InputSink.DestManID == nDestManID) return InputSink;
                }
            }
            return null;
        }
        #endregion

        #region Message Pump
        /// <summary>
        /// Stopping first lets a second call restart the threads instead of starting more of them.
        /// m_bInit is set before Start so that the thread's loop does not exit at once.
        /// </summary>
        public void StartMsgThread()
        {
            StopMsgThread();
            ThreadStart tsRecv = new ThreadStart(Thread_ResponsePumpMessage);
            m_hResponseMsgThread = new Thread(tsRecv);
            m_bInit = true;
            m_hResponseMsgThread.Start();

            StartEventObjThread();
        }

        private void StartEventObjThread()
        {
            ThreadStart tsEvent = new ThreadStart(Thread_EventObjPumpMessage);
            m_hEvenObjMsgThread = new Thread(tsEvent);
            m_hEvenObjMsgThread.Start();
        }

        /// <summary>
        /// Waits 2 seconds and then aborts the thread. Clearing afterwards discards any events that
        /// were still queued.
        /// </summary>
        private void StopEventObjMsgThread()
        {
            if (m_hEvenObjMsgThread != null)
            {

                if (!m_hEvenObjMsgThread.Join(2000))
                {
                    if (m_hEvenObjMsgThread.IsAlive)
                    {
                        m_hEvenObjMsgThread.Abort();
                        m_hEvenObjMsgThread.Join();
                    }
                }
            }
            m_hEvenObjMsgThread = null;
            lock (m_lstEventObjMsgQueue) m_lstEventObjMsgQueue.Clear();
        }

        /// <summary>
        /// The flag is cleared before joining so that both loops see it and return; any queued
        /// responses that were not handled are discarded.
        /// </summary>
        public void StopMsgThread()
        {
            m_bInit = false;
            if (m_hResponseMsgThread != null)
            {
                if (!m_hResponseMsgThread.Join(5000))
                {
                    if (m_hResponseMsgThread.IsAlive)
                    {
                        m_hResponseMsgThread.Abort();
                        m_hResponseMsgThread.Join();
                    }
                }
            }
            m_hResponseMsgThread = null;
            lock (m_lstResponseMsgQueue) m_lstResponseMsgQueue.Clear();

            StopEventObjMsgThread();
        }

        /// <summary>
        /// Drains the queue until it is empty or the flag is cleared, sleeping 1 ms between
        /// messages. An empty queue ends this call, and the thread loop then sleeps 2 ms before
        /// polling again.
        /// </summary>
        protected virtual void PumpResponseMessage()
        {
            object msg = null;
            while (m_bInit)
            {
                if((msg = PopResponseMessage()) == null) break;
                if (msg != null)
                {
                    OnResponse((RequestObj)msg);
                    msg = null;
                }
                Thread.Sleep(1);
            }
        }

        protected virtual void PumpEventObjMessage()
        {
            object msg = null;
            while (m_bInit)
            {
                if ((msg = PopEventObjMessage()) == null) break;
                if (msg != null)
                {
                    OnEvent((EventObj)msg);
                    msg = null;
                }
                Thread.Sleep(1);
            }
        }
        
        /// <summary>
        /// Any exception other than an abort is logged. If the manager is still running, a new
        /// thread is started and stored in the field so that StopMsgThread joins the new one. The
        /// message that threw was already dequeued, so it is not retried.
        /// </summary>
        private void Thread_ResponsePumpMessage()
        {
            try
            {
                while (m_bInit)
                {
                    Thread.Sleep(2);
                    PumpResponseMessage();
                }
            }
            catch (ThreadAbortException e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_PumpMessage : {1}", this.GetType(), e.Message));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_PumpMessage : {1}", this.GetType(), e.Message));
                if (m_bInit)
                {
                    ThreadStart tsRecv = new ThreadStart(Thread_ResponsePumpMessage);
                    m_hResponseMsgThread = new Thread(tsRecv);
                    m_hResponseMsgThread.Start();
                }
            }
        }

        private void Thread_EventObjPumpMessage()
        {
            try
            {
                while (m_bInit)
                {
                    Thread.Sleep(2);
                    PumpEventObjMessage();
                }
            }
            catch (ThreadAbortException e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_EventObjPumpMessage : {1}", this.GetType(), e.Message));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] {0}.Thread_EventObjPumpMessage : {1}", this.GetType(), e.Message));
                if (m_bInit)
                {
                    ThreadStart tsRecv = new ThreadStart(Thread_EventObjPumpMessage);
                    m_hEvenObjMsgThread = new Thread(tsRecv);
                    m_hEvenObjMsgThread.Start();
                }
            }
        }

        /// <summary>
        /// Messages are dropped without notice until StartMsgThread has run. They are routed by
        /// exact runtime type, so subclasses of RequestObj or EventObj, and any other types, are
        /// never queued.
        /// </summary>
        public void PushMessage(object msg)
        {
            if (!m_bInit || m_hResponseMsgThread == null) return;
            if (msg.GetType() == typeof(RequestObj))
            {
                lock (m_lstResponseMsgQueue) m_lstResponseMsgQueue.Enqueue(msg);
            }
            else if (msg.GetType() == typeof(EventObj))
            {
                lock (m_lstEventObjMsgQueue) m_lstEventObjMsgQueue.Enqueue(msg);
            }
        }

        /// <summary>
        /// Returns null when the queue is empty, which the pump loop takes as the end of the
        /// current batch.
        /// </summary>
        protected object PopResponseMessage()
        {
            object msg = null;
            lock (m_lstResponseMsgQueue)
            {
                if (m_lstResponseMsgQueue.Count == 0) return null;
                msg = m_lstResponseMsgQueue.Dequeue();
            }
            return msg;
        }
        protected object PopEventObjMessage()
        {
            object msg = null;
            lock (m_lstEventObjMsgQueue)
            {
                if (m_lstEventObjMsgQueue.Count == 0) return null;
                msg = m_lstEventObjMsgQueue.Dequeue();
            }
            return msg;
        }
        #endregion

        #region Utility function
        public uint GetNextSeqID()
        {
            return CommUtil.GetNextSeqID();
        }

        public virtual MAN_TYPE GetManType()
        {
            return m_nManType;
        }

        /// <summary>
        /// The enum value cast to uint. IManInputSink.ManID and DestManID call this, so
        /// GetInputSinkEx and DeleteInputSinkEx match on it unless a subclass overrides it.
        /// </summary>
        public virtual uint GetManID()
        {
            return (uint)m_nManType;
        }
        #endregion
    }
}
