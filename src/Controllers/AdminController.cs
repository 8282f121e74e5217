/*
 * Admin-only MVC controller for viewing, adding and deleting room bookings in two tables, ROOMAs
 * and ROOMBs. Most actions only render a view. The check actions validate a posted booking, test
 * it for date overlaps with a direct query on db, and save it through the injected repo. They
 * redirect to adminpage on success and to masla on any rejection. Each controller instance owns
 * its db context and disposes it in Dispose.
 */
using LINQ.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace LINQ.Controllers
{
    /// <summary>
    /// Only an authenticated user whose name is exactly "admin" can reach any action in this
    /// controller.
    /// </summary>
    [Authorize(Users = "admin")]
    public class AdminController : Controller
    {
        private IHOME repo;  
        private IUSER userRepo;    
        /// <summary>
        /// A new context is created with each controller instance and is released in Dispose.
        /// </summary>
        private Database1Entities2 db = new Database1Entities2();
        public AdminController(IHOME h, IUSER u)
        {
            repo = h;
            userRepo = u;

        }
        public ViewResult adminpage()
        {
            return View();
        }

        [HttpPost]
        public ViewResult statusA()
        {

            var bookings = from x in db.ROOMAs
                           select x;


            return View(bookings.ToList());


        }
        [HttpPost]
        public ViewResult statusB()
        {

            var bookings = from x in db.ROOMBs
                           select x;


            return View(bookings.ToList());


        }
        [HttpPost]
        public ViewResult delete()
        {

            return View();
        }
        [HttpPost]
        public ViewResult types()
        {

            return View();
        }
        public ViewResult masla()
        {
            return View();
        }
        [HttpPost]
        public ViewResult bookingA()
        {

            return View();
        }

        [HttpPost]
        public ViewResult bookingB()
        {

            return View();
        }


        [HttpPost]
        public ActionResult bookingAcheck(ROOMA r)
        {

            Int32 givenRoom = r.NO;
            // Accepts only room numbers up to 7, days up to 31 and months up to 12; anything else
            // redirects straight to masla.
            if ((r.NO <= 7) && (r.INDATE <= 31) && (r.OUTDATE <= 31) && (r.INMONTH <= 12) && (r.OUTMONTH <= 12))
            {

                // Loads every existing booking for this room number into memory, so the overlap
                // test below runs in LINQ to Objects.
                var givenRooms = db.ROOMAs.Where(y => y.NO == givenRoom).ToList();
                bool roomexist = givenRooms.Any();


                if (roomexist == true)
                {
                    // Dates are encoded as month*100+day, so 3 Feb is 203 and 10 Mar is 310. Two
                    // stays overlap when the new start is at or before the existing end and the
                    // new end is at or after the existing start. Because the bounds are inclusive,
                    // with an existing stay of 203–310, a new stay of 310–315 is rejected, since
                    // 310<=310 and 315>=203.
                    if (givenRooms.Any(g => (r.INMONTH * 100 + r.INDATE <= g.OUTMONTH * 100 + g.OUTDATE) && (r.OUTMONTH * 100 + r.OUTDATE >= g.INMONTH * 100 + g.INDATE)))
                    {
                        return RedirectToAction("masla");
                    }
                    else
                    {
                        repo.saveRoomA(r);
                    }




                }
                else
                {

                    // With no bookings for this room number yet there is nothing to conflict with,
                    // so the booking is saved without the overlap test.
                    repo.saveRoomA(r);
                }

                return RedirectToAction("adminpage");
            }




            return RedirectToAction("masla");
        }


        [HttpPost]
        public ActionResult bookingBcheck(ROOMB r)
        {

            Int32 givenRoom = r.NO;
            // Same bounds as for room type A; only the table and the save method differ.
            if ((r.NO <= 7) && (r.INDATE <= 31) && (r.OUTDATE <= 31) && (r.INMONTH <= 12) && (r.OUTMONTH <= 12))
            {

                var givenRooms = db.ROOMBs.Where(y => y.NO == givenRoom).ToList();
                bool roomexist = givenRooms.Any();

                if (roomexist == true)
                {
                    // Uses the same inclusive month*100+day overlap test as bookingAcheck.
                    if (givenRooms.Any(g => (r.INMONTH * 100 + r.INDATE <= g.OUTMONTH * 100 + g.OUTDATE) && (r.OUTMONTH * 100 + r.OUTDATE >= g.INMONTH * 100 + g.INDATE)))
                    {
                        return RedirectToAction("masla");
                    }
                    else
                    {
                        repo.saveRoomB(r);
                    }


                }
                else
                {

                    repo.saveRoomB(r);
                }

                return RedirectToAction("adminpage");
            }



            return RedirectToAction("masla");
        }


        [HttpPost]
        public ActionResult deletecheck()
        {

            // If "rr" is missing or not a number, TryParse leaves givenRoom at 0.
            String rnodel = Request["rr"];
            int.TryParse(rnodel, out Int32 givenRoom);
            // "tt" selects the table. Only the exact lowercase strings "a" or "b" match; any other
            // value leads to masla.
            String roomType = Request["tt"];
            bool roomAexist = db.ROOMAs.Any(y => y.NO == givenRoom);
            bool roomBexist = db.ROOMBs.Any(y => y.NO == givenRoom);

            if ((roomAexist == true) && ("a".Equals(roomType)))
            {
                // First removes just one booking with this number. Any other bookings of the same
                // room stay in the table.
                var rm = db.ROOMAs.First(y => y.NO == givenRoom);
                db.ROOMAs.Remove(rm);
                db.SaveChanges();
                return RedirectToAction("adminpage");
            }
            else if ((roomBexist == true) && ("b".Equals(roomType)))
            {
                var rm = db.ROOMBs.First(y => y.NO == givenRoom);
                db.ROOMBs.Remove(rm);
                db.SaveChanges();
                return RedirectToAction("adminpage");
            }
            else
            {
                return RedirectToAction("masla");
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the context only on the managed-dispose path, before the base controller
            // cleans up.
            if (disposing) db.Dispose();
            base.Dispose(disposing);
        }

    }
}
