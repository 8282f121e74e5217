global using Xunit;
/// <summary>The running application, at APP_URL (test.sh starts it and sets it).</summary>
public static class App
{
    public static readonly Uri Url = new Uri(Environment.GetEnvironmentVariable("APP_URL") ?? "http://127.0.0.1:8080/");

    public static HttpClient Client() => new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = Url };

    public static Task<HttpResponseMessage> Post(this HttpClient client, string path, params (string Name, object Value)[] fields) =>
        client.PostAsync(path, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value.ToString()!))));

    /// <summary>A client logged in as the admin; the account is signed up unless another test did it first.</summary>
    public static async Task<HttpClient> Admin()
    {
        var client = Client();
        await client.Post("/Home/Signupcheck", ("NAME", "admin"), ("PASSWORD", "secret"));
        Assert.Equal("/Admin/adminpage", await client.Post("/Home/logincheck", ("NAME", "admin"), ("PASSWORD", "secret")).RedirectPath());
        return client;
    }

    /// <summary>The path that a redirecting response sends the browser to.</summary>
    public static async Task<string> RedirectPath(this Task<HttpResponseMessage> request)
    {
        var response = await request;
        Assert.Equal(System.Net.HttpStatusCode.Found, response.StatusCode);
        return new Uri(Url, response.Headers.Location!).AbsolutePath;
    }
}
