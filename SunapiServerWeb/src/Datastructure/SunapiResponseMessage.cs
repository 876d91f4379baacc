/*
 * Wraps a preformed response string for return through ISunapiResponse; ToJson and ToText both
 * return it unchanged, and OK and NG are shared status words.
 */
namespace SunapiServerWeb.Datastructure
{
    public class SunapiResponseMessage : ISunapiResponse
    {
        public static readonly string SuccessMessage = "OK";
        public static readonly string ErrorMessage = "NG";

        public string Message;

        public SunapiResponseMessage(string  message)
        {
            this.Message = message;
        }

        public override string ToJson()
        {
            return Message;
        }

        public override string ToText()
        {
            return Message;
        }
    }
}
