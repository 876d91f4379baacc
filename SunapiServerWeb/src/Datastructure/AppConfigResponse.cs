/*
 * Builds a response whose text form is a single P2PEnable=y or P2PEnable=n pair, chosen from the
 * constructor's flag.
 */
namespace SunapiServerWeb.datastructure
{
    public class AppConfigResponse : ISunapiResponse
    {
        public string P2PEnable = "n";
        
        public AppConfigResponse(bool p2pEnable)
        {
            P2PEnable = p2pEnable ? "y" : "n";
        }

        public override string ToText()
        {
            return string.Format("P2PEnable={0}", P2PEnable);
        }
    }
}
