/*
 * Carries a single integer RESULT, which is zero until set.
 */
namespace WebServiceStubDll
{
    public class ResultStubModel
    {
        public int RESULT { get; set; }
    }
}
