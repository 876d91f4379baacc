using System.Threading.Tasks;
using RENSATO.SSM.Libraries.DataStructure.Backup;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// VerifySignature of a backup's security file: with no signature verifier (init_Signature
    /// leaves verification disabled), verifyingSignature ends with a failure, not a wait forever.
    /// </summary>
    public class RensatoBackupTests
    {
        [Fact]
        public void VerifyingSignatureEndsWithoutVerifier()
        {
            VerifySignature verify = new VerifySignature("backup.sec");
            Assert.False(verify.init_Signature());
            Task<int> run = Task.Run(() => verify.verifyingSignature());
            Assert.True(run.Wait(5000), "verifyingSignature did not end");
            Assert.NotEqual(1, run.Result);
            Assert.True(verify.verifyCompleted);
        }
    }
}
