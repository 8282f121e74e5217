/// <summary>
/// Drives room booking and deletion as the admin, over a client logged in through App.Admin. Book
/// posts the guest form for one room over a day and month range, with fixed identity numbers, and
/// returns the path the server redirects to. Page posts to a path and returns the page body,
/// failing on a status that is not a success.
/// </summary>
public class BookingTests
{
    /// <summary>
    /// A field initializer cannot await, so the login blocks here; xUnit builds a new instance for
    /// every test, so every test gets its own logged-in client.
    /// </summary>
    private readonly HttpClient client = App.Admin().GetAwaiter().GetResult();

    private Task<string> Book(string path, string name, int room, int inDate, int outDate, int month = 1) =>
        client.Post(path, ("FNAME", name), ("CNIC", 1), ("CARD", 2), ("MOBILE", 3), ("NO", room),
            ("INDATE", inDate), ("INMONTH", month), ("OUTDATE", outDate), ("OUTMONTH", month)).RedirectPath();

    private async Task<string> Page(string path) => await (await client.Post(path)).EnsureSuccessStatusCode().Content.ReadAsStringAsync();

    [Fact]
    public async Task AGuestBooksRoomsAAndBButNotDaysOverlappingAnyBookingOfTheRoomOrARoomOverSeven()
    {
        var types = await client.GetStringAsync("/Home/types");
        Assert.Contains("action=\"/Home/bookingA\"", types);
        Assert.Contains("action=\"/Home/bookingB\"", types);
        Assert.Contains("action=\"/Home/bookingAcheck\"", await Page("/Home/bookingA"));
        Assert.Contains("action=\"/Home/bookingBcheck\"", await Page("/Home/bookingB"));

        // Kinds A and B are kept apart, so both can book room 1 for days 10 to 12 of month 1.
        Assert.Equal("/", await Book("/Home/bookingAcheck", "Guest-A", 1, 10, 12));
        Assert.Equal("/", await Book("/Home/bookingBcheck", "Guest-B", 1, 10, 12));
        Assert.Contains("Guest-A", await Page("/Admin/statusA"));
        Assert.Contains("Guest-B", await Page("/Admin/statusB"));

        // Days 11 to 14 overlap the end of the first booking, and days 9 to 13 enclose it, so both
        // are refused. The same days 10 to 12 in month 2 succeed, and then 11 to 11 in month 2 is
        // refused.
        Assert.Equal("/Home/masla", await Book("/Home/bookingAcheck", "Overlap", 1, 11, 14));
        Assert.Equal("/Home/masla", await Book("/Home/bookingAcheck", "Enclosing", 1, 9, 13));
        Assert.Equal("/", await Book("/Home/bookingAcheck", "February", 1, 10, 12, month: 2));
        Assert.Equal("/Home/masla", await Book("/Home/bookingAcheck", "Second overlap", 1, 11, 11, month: 2));
        // Room 8 is above seven, so this booking is refused even though nothing else holds that
        // room.
        Assert.Equal("/Home/masla", await Book("/Home/bookingBcheck", "No room", 8, 20, 21));
    }

    [Fact]
    public async Task OnlyTheAdminBooksSeesAndDeletesBookings()
    {
        var admin = await client.GetStringAsync("/Admin/adminpage");
        foreach (var action in new[] { "statusA", "statusB", "types", "bookingA", "bookingB", "delete" })
            Assert.Contains($"method=\"post\" action=\"/Admin/{action}\"", admin);
        Assert.Contains("action=\"/Admin/bookingA\"", await Page("/Admin/types"));

        Assert.Equal("/Admin/adminpage", await Book("/Admin/bookingAcheck", "Admin-A", 2, 1, 3));
        Assert.Equal("/Admin/adminpage", await Book("/Admin/bookingBcheck", "Admin-B", 2, 1, 3));
        // A client that never logged in is sent to the login page, and the Admin-A booking stays.
        Assert.Equal("/Home/login", await App.Client().Post("/Admin/deletecheck", ("rr", 2), ("tt", "a")).RedirectPath());
        Assert.Contains("Admin-A", await Page("/Admin/statusA"));

        Assert.Contains("action=\"/Admin/deletecheck\"", await Page("/Admin/delete"));
        Assert.Equal("/Admin/adminpage", await client.Post("/Admin/deletecheck", ("rr", 2), ("tt", "a")).RedirectPath());
        Assert.DoesNotContain("Admin-A", await Page("/Admin/statusA"));
        Assert.Contains("Admin-B", await Page("/Admin/statusB"));
        // A second delete of room 2 of kind a redirects to /Admin/masla, since that booking is
        // already gone.
        Assert.Equal("/Admin/masla", await client.Post("/Admin/deletecheck", ("rr", 2), ("tt", "a")).RedirectPath());
    }
}
