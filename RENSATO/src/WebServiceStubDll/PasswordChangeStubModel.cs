/*
 * Carries a user ID with old, new and confirmation passwords; it does not compare them.
 */
namespace WebServiceStubDll
{
    public class PasswordChangeStubModel
    {
        public string ConfirmPassword { get; set; }
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
        public string UserID { get; set; }
    }
}
