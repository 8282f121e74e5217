/*
 * Account entity holding a user's name and the password that logincheck compares at login.
 */
namespace LINQ.Models
{
    public partial class ACCOUNT
    {
        public string NAME { get; set; }
        public string PASSWORD { get; set; }
    }
}
