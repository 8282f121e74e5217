/// <summary>
/// Exercises sign-up and log-in against the running application over HTTP, checking where each form
/// posts and where the server redirects. Taken asks the usercheck endpoint whether a name is
/// registered and parses its plain true or false body.
/// </summary>
public class AccountTests
{
    private readonly HttpClient client = App.Client();

    private Task<bool> Taken(string name) =>
        client.GetStringAsync("/Home/usercheck?uname=" + name).ContinueWith(t => bool.Parse(t.Result));

    [Fact]
    public async Task SignUpStoresEachAccountAndLandsOnLogin()
    {
        var form = await client.Post("/Home/signup");
        Assert.Contains("action=\"/Home/Signupcheck\"", await form.Content.ReadAsStringAsync());

        foreach (var name in new[] { "anna", "piotr" })
        {
            // Each sign-up must redirect to the login page and then make its name show as taken.
            Assert.Equal("/Home/login", await client.Post("/Home/Signupcheck", ("NAME", name), ("PASSWORD", "pw")).RedirectPath());
            Assert.True(await Taken(name));
        }
        Assert.False(await Taken("never-signed-up"));
    }

    [Fact]
    public async Task LogInSendsTheAdminToTheAdminPageAUserToTypesAndAnyOtherToMasla()
    {
        // The admin sign-up's result is not checked, because another test may have made that
        // account first; ewa's sign-up must still redirect.
        await client.Post("/Home/Signupcheck", ("NAME", "admin"), ("PASSWORD", "secret"));
        await client.Post("/Home/Signupcheck", ("NAME", "ewa"), ("PASSWORD", "pw")).RedirectPath();

        Assert.Contains("action=\"/Home/logincheck\"", await client.GetStringAsync("/Home/login"));
        Task<string> LogIn(string name, string password) =>
            client.Post("/Home/logincheck", ("NAME", name), ("PASSWORD", password)).RedirectPath();
        Assert.Equal("/Admin/adminpage", await LogIn("admin", "secret"));
        Assert.Equal("/Home/types", await LogIn("ewa", "pw"));
        // A wrong password and an unknown name both land on masla, the page that says the action
        // could not be done.
        Assert.Equal("/Home/masla", await LogIn("ewa", "wrong"));
        Assert.Equal("/Home/masla", await LogIn("nobody", "pw"));
        Assert.Contains("could not be done", await client.GetStringAsync("/Home/masla"));
    }
}
