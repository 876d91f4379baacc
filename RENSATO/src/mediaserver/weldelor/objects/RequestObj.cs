/*
 * An envelope for requests and their responses: command codes, ids, a BaseObject payload list, a
 * stack of requesting manager types, loose string parameters and a result code. Requestors are
 * pushed and popped in last-in, first-out order. onResponseEx prefers the per-request callback
 * over the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace mediaserver.weldelor.objects
{
    [Serializable]
    public class RequestObj
    {
        public RequestObj() { }
        public RequestObj(REQ_TYPE nReq) { m_nCommand = nReq; }
        public RequestObj(REQ_TYPE nReq, SUB_REQ_TYPE nSubReq) { m_nCommand = nReq; m_nSubCommand = nSubReq; }

        // member functions
        public int onResponseEx(RENSATO.SSM.Libraries.DataStructure.IManager.IBaseMan man)
        {
            if (funcOnResponse != null) return funcOnResponse(this);
            else if (man != null) return man.OnResponseEx(this);
            else return -1;
        }

        /// <summary>
        /// Looks only at the first item, and returns null if the list is empty or that item is not
        /// a T.
        /// </summary>
        public T getFirstData<T>()
            where T : BaseObject
        {
            if (m_lstData.Count <= 0) return null;

            return m_lstData[0] as T;
        }
        public RequestObj Copy()
        {
            RequestObj newObj = (RequestObj)this.MemberwiseClone();
            // The two copies keep the order. With A pushed then B, ToArray gives [B,A] and stk
            // ends with A on top; stk.ToArray then gives [A,B], and the new stack has B on top
            // again.
            Stack<MAN_TYPE> stk = new Stack<MAN_TYPE>(this.m_stkReqMan.ToArray());
            newObj.m_stkReqMan = new Stack<MAN_TYPE>(stk.ToArray());   // deep copy
            newObj.m_lstData = new List<BaseObject>(m_lstData.ToArray());
            return newObj;
        }

        public void PushRequestor(MAN_TYPE nReqMan)
        {
            m_stkReqMan.Push(nReqMan);
        }

        /// <summary>
        /// Returns -1 and leaves nReqMan untouched when the stack is empty; otherwise it returns
        /// the count left, so 0 means the last requestor was just popped.
        /// </summary>
        public int PopRequestor(ref MAN_TYPE nReqMan)
        {
            if (m_stkReqMan.Count <= 0) return -1;
            nReqMan = m_stkReqMan.Pop();
            return m_stkReqMan.Count;
        }

        public MAN_TYPE PeekLastManType()
        {
            if (m_stkReqMan.Count <= 0) return MAN_TYPE.NONE;
            return m_stkReqMan.Peek();
        }

        public REQ_TYPE m_nCommand;
        public SUB_REQ_TYPE m_nSubCommand;

        public uint m_nSeqID;
        public uint m_nSessID;
        public uint m_nScreenID;
        public int m_nParam;

        public List<BaseObject> m_lstData = new List<BaseObject>();

        public Stack<MAN_TYPE> m_stkReqMan = new Stack<MAN_TYPE>();

        public Dictionary<string, string> m_lstTempParam = new Dictionary<string, string>();

        public RES_CODE m_nResCode;
        public MAN_TYPE m_DestMan;

        public RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnResponse funcOnResponse;
    }
}
