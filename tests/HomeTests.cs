/// <summary>
/// Checks that the home page links to login and posts to sign-up and about-us, and that about-us
/// answers a POST with a success page.
/// </summary>
public class HomeTests
{
    [Fact]
    public async Task HomePageOffersLogInSignUpAndAboutUs()
    {
        var page = await App.Client().GetStringAsync("/");

        Assert.Contains("href=\"/Home/login\"", page);
        Assert.Contains("method=\"post\" action=\"/Home/signup\"", page);
        Assert.Contains("method=\"post\" action=\"/Home/aboutus\"", page);
    }

    [Fact]
    public async Task AboutUsAnswersAPost()
    {
        var response = await App.Client().Post("/Home/aboutus");

        response.EnsureSuccessStatusCode();
        Assert.Contains("About us", await response.Content.ReadAsStringAsync());
    }
}
