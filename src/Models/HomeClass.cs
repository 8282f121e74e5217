/*
 * Saves and deletes rows of the two room tables. Each call opens its own short-lived context,
 * commits at once with SaveChanges and disposes it, so no entity stays tracked between calls.
 */
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;

namespace LINQ.Models
{
    public interface IHOME
    {
        void saveRoomA(ROOMA ra);
        void saveRoomB(ROOMB rb);
        void deleteA(ROOMA ra);
        void deleteB(ROOMB rb);
    }

    public class HomeClass:IHOME
    {
       public void saveRoomA(ROOMA ra)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
               
                db.ROOMAs.Add(ra);
                db.SaveChanges();
            }
        }

        public void saveRoomB(ROOMB rb)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                db.ROOMBs.Add(rb);
                db.SaveChanges();
            }
        }
        public void deleteA(ROOMA ra)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // The passed object is unknown to this new context, so attaching it as unchanged
                // lets Remove mark it for deletion by its key without loading the row first.
                db.ROOMAs.Attach(ra);
                db.ROOMAs.Remove(ra);
                db.SaveChanges();
            }
        }

        public void deleteB(ROOMB rb)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Same attach-then-remove sequence as deleteA, applied to the second room table.
                db.ROOMBs.Attach(rb);
                db.ROOMBs.Remove(rb);
                db.SaveChanges();
            }
        }

    }
}
