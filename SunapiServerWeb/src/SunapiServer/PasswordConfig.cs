/*
 * Carries a user id, a password and an ePassLevel value as settable properties.
 */
using Services.DataService.UserGroup;

namespace SunapiServer
{
    public class PasswordConfig
    {
        public string user_id { get; set; }

        public string user_password { get; set; }

        public ePassLevel pass_level { get; set; }
    }
}
