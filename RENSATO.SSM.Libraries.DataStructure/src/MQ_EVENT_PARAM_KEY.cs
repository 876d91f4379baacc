/*
 * String constants naming the keys used for message-queue event parameters, such as the message
 * text and the peer address.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class MQ_EVENT_PARAM_KEY
    {
        public static readonly String MESSAGE = "message";
        public static readonly String PLAYTIME = "playtime";
        public static readonly String NAME = "name";
        public static readonly String NAME2 = "name2";
        public static readonly String PEER_ADDRESS = "peerAddress";
    }
}
