/*
 * Public controller for login, signup, a username availability check, and booking room types A and
 * B. logincheck matches NAME and PASSWORD against ACCOUNTs in db and sets a forms-authentication
 * cookie. It sends "admin" to the Admin controller and every other user to types. Signups are
 * saved through userRepo and bookings through repo, while all reads go through db. The booking
 * checks repeat the admin rules but return to index.
 */
using LINQ.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;


namespace LINQ.Controllers
{
    public class HomeController : Controller
    {
        private IHOME repo;
        private IUSER userRepo;
        private Database1Entities2 db = new  Database1Entities2();
        public HomeController(IHOME h, IUSER u)
        {
           repo = h;
           userRepo = u;

        }

        public ActionResult Index()
        {
            return View();
        }

        public ViewResult login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult logincheck(ACCOUNT a)
        {
            var naam = a.NAME;
            var pass = a.PASSWORD;

            // Checks the name first, then the name and password together; a failure at either step
            // falls through to masla.
            bool nameExists = db.ACCOUNTs.Any(y => y.NAME == naam);

            if (nameExists == true)
            {
                bool passwordMatches = db.ACCOUNTs.Any(y => y.NAME == naam && y.PASSWORD == pass);
                if (passwordMatches == true)
                {
                    // Find looks the account up by its entity key, using the submitted name as the
                    // key value.
                    var user = db.ACCOUNTs.Find(naam);
                    // Passing false gives a session cookie that does not persist after the browser
                    // closes.
                    FormsAuthentication.SetAuthCookie(user.NAME, false);
                    // The name must equal "admin" exactly for the user to be sent to the admin
                    // page, which the Authorize attribute on AdminController also requires.
                    if (user.NAME.Equals("admin"))
                    {
                        return RedirectToAction("adminpage", "Admin");
                    }
                    else if (user.NAME.Equals(naam))
                    {

                        // Every other user who logs in is sent to the room types page.
                        return RedirectToAction("types");
                    }
                }


            }
            // Reached for an unknown name, a wrong password, or a match that neither branch
            // returned from.
            return RedirectToAction("masla");


        }

        [HttpPost]
        public ViewResult signup()
        {
            return View();
        }

        /// <summary>
        /// This action has no HttpPost attribute, so it binds and saves an account from any request
        /// that reaches it, then sends the user to log in.
        /// </summary>
        public ActionResult Signupcheck(ACCOUNT a)
        {



            userRepo.saveUser(a);

            return RedirectToAction("login");
        }


        /// <summary>
        /// Returns true when the name is already taken. AllowGet lets a GET request, such as a
        /// client-side availability check, receive the JSON.
        /// </summary>
        public JsonResult usercheck(string uname)
        {
            bool status;


            bool nameTaken = db.ACCOUNTs.Any(y => y.NAME == uname);

            if (nameTaken == true)
            {
                status = true;
            }
            else
            {
                status = false;
            }

            return Json(status, JsonRequestBehavior.AllowGet);
        }

        public ViewResult types()
        {
            return View();
        }

        [HttpPost]
        public ViewResult bookingA()
        {

            return View();
        }


        [HttpPost]
        public ActionResult bookingAcheck(ROOMA r)
        {

            Int32 givenRoom = r.NO;
            // Same upper-bound checks as the admin booking; rejected input goes to masla.
            if ((r.NO <= 7) && (r.INDATE <= 31) && (r.OUTDATE <= 31) && (r.INMONTH <= 12) && (r.OUTMONTH <= 12))
            {

                var givenRooms = db.ROOMAs.Where(y => y.NO == givenRoom).ToList();
                bool roomexist = givenRooms.Any();


                if (roomexist == true)
                {
                    // Uses the inclusive month*100+day overlap test. For example, with an existing
                    // stay of 1205–1210, a new stay of 1201–1204 is not a conflict, because
                    // 1204>=1205 is false, so it is saved.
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

                    repo.saveRoomA(r);
                }

                // A successful booking returns the guest to the home page rather than the admin
                // page.
                return RedirectToAction("index");
            }




            return RedirectToAction("masla");
        }


        [HttpPost]
        public ActionResult bookingBcheck(ROOMB r)
        {

            Int32 givenRoom = r.NO;
            if ((r.NO <= 7) && (r.INDATE <= 31) && (r.OUTDATE <= 31) && (r.INMONTH <= 12) && (r.OUTMONTH <= 12))
            {

                var givenRooms = db.ROOMBs.Where(y => y.NO == givenRoom).ToList();
                bool roomexist = givenRooms.Any();

                if (roomexist == true)
                {
                    // Uses the same overlap test as bookingAcheck, run against the ROOMBs bookings
                    // for this room number.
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

                // Both save paths of a valid booking end here.
                return RedirectToAction("index");
            }



            return RedirectToAction("masla");
        }


        [HttpPost]
        public ViewResult bookingB()
        {
            return View();
        }

        [HttpPost]
        public ViewResult aboutus()
        {
            return View();
        }
        public ViewResult masla()
        {
            return View();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the context owned by this controller instance.
            if (disposing) db.Dispose();
            base.Dispose(disposing);
        }
    }
}
