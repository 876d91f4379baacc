/*
 * Carries a password change for one UserID as old, new and confirmation strings.
 */
namespace Services.DataService.WebService
{
    public class PasswordChangeStubModel
    {
        public string ConfirmPassword { get; set; }
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
        public string UserID { get; set; }
    }
}
