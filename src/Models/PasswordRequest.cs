/*
 * Plain record carrying an email, a code and a new password.
 */
namespace Melvavel.Models
{
    public class PasswordRequest
    {
        public string Email { get; set; }
        public string Code { get; set; }
        public string Password { get; set; }

    }
}
