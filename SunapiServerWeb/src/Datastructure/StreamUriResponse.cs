/*
 * Wraps a stream URI and renders it as one "URI=value" line with no line break.
 */
using SunapiServerWeb.Utility;
using System;
namespace SunapiServerWeb.Datastructure
{
    public class StreamUriResponse : ISunapiResponse
    {
        public string URI;
        public override string ToText()
        {
            return String.Format("URI={0}", URI);
        }
    }
}
