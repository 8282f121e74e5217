/*
 * Runs the console demo as a separate dotnet process in a new temporary folder, then checks its
 * printed output and the osoby.xml file it writes there. The first eight lines must be the heading
 * and the people in their listed order. The maximum age and the sum of ages must appear. The
 * people in the XML must be sorted by surname and then by first name.
 */
using System.Diagnostics;
using System.Xml.Linq;

public class ConsoleDemoTests
{
    [Fact]
    public void PrintsTheListMaxAndSumAndWritesOsobyXmlSortedBySurnameThenFirstName()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "console.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(start)!;
        // The output is read to its end before the wait, so a full pipe cannot stall the child
        // process; the trailing \r is trimmed so Windows line ends still match.
        var lines = process.StandardOutput.ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        process.WaitForExit();

        Assert.Equal(0, process.ExitCode);
        Assert.Equal(new[]
        {
            "Kolekcja:",
            "1. Tomasz Kowalski (tel. 123456789, wiek 52)",
            "2. Paweł Zieliński (tel. 27389838, wiek 53)",
            "3. Marek Kowalski (tel. 3287233, wiek 18)",
            "4. Magdalena Kowalska (tel. 87983847, wiek 5)",
            "5. Harry Potter (tel. 3448753, wiek 4)",
            "6. Gordon Summers (tel. 3845739, wiek 25)",
            "6. Agnieszka Kowalska (tel. 3845739, wiek 26)",
        }, lines.Take(8));
        Assert.Contains("Max: 53", lines);
        Assert.Contains("Max: 2. Paweł Zieliński (tel. 27389838, wiek 53)", lines);
        // 183 is the sum of all seven ages: 52+53+18+5+4+25+26.
        Assert.Contains("Suma: 183", lines);

        var people = XDocument.Load(Path.Combine(folder, "osoby.xml")).Root!.Elements("osoba")
            .Select(o => o.Element("Nazwisko")!.Value + " " + o.Element("Imię")!.Value);
        Assert.Equal(new[]
        {
            "Kowalska Agnieszka", "Kowalska Magdalena", "Kowalski Marek", "Kowalski Tomasz",
            "Potter Harry", "Summers Gordon", "Zieliński Paweł",
        }, people);
    }
}
