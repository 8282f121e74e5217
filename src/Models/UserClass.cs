/*
 * Stores a new account: saveUser adds it to a fresh context, commits with SaveChanges and disposes
 * the context before returning.
 */
using System.Web;
using System.Data.SqlClient;

namespace LINQ.Models
{
    public interface IUSER
    {
        void saveUser(ACCOUNT a);
    }

    public class userClass:IUSER
    {
        public void saveUser(ACCOUNT u)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                db.ACCOUNTs.Add(u);
                db.SaveChanges();
            }
        }
    }
}
