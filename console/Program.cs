using System.Collections;
using System.Xml.Linq;

// Zakładamy, że elementy kolekcji implementują ICloneable
// i klonowanie generuje głęboką kopię tzn. taką, w której każde pole
// danych elementu pierwotnego jest odwzorowane w skopiowany element
namespace LINQ
{
    class Program
    {
        /// <summary>
        /// Instances are kept in a List and compared, cloned and printed by the demos in Main.
        /// </summary>
        public class Osoba : IComparable<Osoba>, ICloneable
        {
            public int Id;
            public string Imię, Nazwisko;
            public int NumerTelefonu, Wiek;

            public override string ToString()
            {
                // This text is what wydrukujKolekcję prints for each person and what the string
                // queries in Main select.
                return $"{Id}. {Imię} {Nazwisko} (tel. {NumerTelefonu}, wiek {Wiek})";
            }

            // Dzięki temu mogą zostać sklasyfikowani wg wieku
            public int CompareTo(Osoba other)
            {
                // Throws NullReferenceException when other is null. Orders by age only, so two
                // people of the same age compare as equal.
                return Wiek.CompareTo(other.Wiek);
            }

            // Dzięki temu obiekty typu Osoba są klonowalne
            public object Clone()
            {
                // Every field is an int or an immutable string, so copying the fields leaves the
                // clone independent of the original.
                return new Osoba
                {
                    Id = Id,
                    Imię = Imię,
                    Nazwisko = Nazwisko,
                    NumerTelefonu = NumerTelefonu,
                    Wiek = Wiek
                };
            }
        }

        // Wypisuje wszystkie elementy dowolnej kolekcji obiektów
        // z użyciem metody ToString
        static void wydrukujKolekcję<T>(IEnumerable<T> kolekcja)
        {
            Console.WriteLine("Kolekcja:");
            foreach (var element in kolekcja)
            {
                // Null entries print a placeholder instead of throwing on ToString.
                if (element != null)
                {
                    Console.WriteLine(element.ToString());
                }
                else
                {
                    Console.WriteLine("<Pusty element>");
                }
            }
        }

        static void Main(string[] args)
        {
            // NIE MODYFIKOWAĆ POLECEŃ AŻ DO KOŃCA METODY Main:

            // Tworzy zasadową kolekcję obiektów
            var zasadowaKolekcja = new List<Osoba>
            {
                new Osoba{Id=1, Imię="Tomasz", Nazwisko="Kowalski", NumerTelefonu=123456789, Wiek=52},
                new Osoba{Id=2, Imię="Paweł", Nazwisko="Zieliński", NumerTelefonu=27389838, Wiek=53},
                new Osoba{Id=3, Imię="Marek", Nazwisko="Kowalski", NumerTelefonu=3287233, Wiek=18},
                new Osoba{Id=4, Imię="Magdalena", Nazwisko="Kowalska", NumerTelefonu=87983847, Wiek=5},
                new Osoba{Id=5, Imię="Harry", Nazwisko="Potter", NumerTelefonu=3448753, Wiek=4},
                new Osoba{Id=6, Imię="Gordon", Nazwisko="Summers", NumerTelefonu=3845739, Wiek=25},
                new Osoba{Id=6, Imię="Agnieszka", Nazwisko="Kowalska", NumerTelefonu=3845739, Wiek=26},
            };

            // Wypisuje zasadową kolekcję
            wydrukujKolekcję(zasadowaKolekcja);

            // Kwerenda, która wybiera pełne dane wszystkich
            // mężczyzn (wg ich imion), a następnie porządkuje malejąco
            // w kolejności ich wieku
            var wybraneOsoby = from Osoba osoba in zasadowaKolekcja
                               where !osoba.Imię.EndsWith("a")
                               orderby osoba.Wiek descending
                               select osoba.ToString();

            // Wypisuje klucze wybrane w kwerendzie
            wydrukujKolekcję(wybraneOsoby);

            // Przykład uzyskania maksimum kolekcji (jak w zajęciach)
            Console.WriteLine("Max: " + zasadowaKolekcja.Max(o => o.Wiek));

            // Powtórz operację, ale zwróć pełną informację o dojrzalszej osobie
            Console.WriteLine("Max: " + zasadowaKolekcja.Max());

            // Przykład operacji sumowania
            Console.WriteLine("Suma: " + zasadowaKolekcja.Sum(o => o.Wiek));

            // Powtórz pierwszą kwerendę z użyciem metod rozszerzających
            var wybraneOsobyMetodami = zasadowaKolekcja
                .Where(o => !o.Imię.EndsWith("a"))
                .OrderByDescending(o => o.Wiek)
                .Select(o => o.ToString());

            // Wypisuje klucze wybrane w kwerendzie
            wydrukujKolekcję(wybraneOsobyMetodami);

            // Utwórz kwerendę sprawdzającą, czy jakakolwiek osoba jest
            // dorosła
            bool czyJakakolwiekOsobaJestDorosła = zasadowaKolekcja.Any(o => o.Wiek >= 18);

            // Wypisuje odpowiedź
            Console.WriteLine("czyJakakolwiekOsobaJestDorosła: " + czyJakakolwiekOsobaJestDorosła);

            // Utwórz kwerendę sprawdzającą, czy wszystkie osoby są dorosłe
            bool czyWszystkieOsobySąDorosłe = zasadowaKolekcja.All(o => o.Wiek >= 18);

            // Wypisuje odpowiedź
            Console.WriteLine("czyWszystkieOsobySąDorosłe: " + czyWszystkieOsobySąDorosłe);

            // NIE MODYFIKOWAĆ POLECEŃ w tej metodzie wyżej

            Console.WriteLine("--------------------------");
            Console.WriteLine("--------------------------");

            // Klony wybranych osób
            var klony = from Osoba osoba in zasadowaKolekcja
                        where !osoba.Imię.EndsWith("a")
                        orderby osoba.Wiek descending
                        select osoba.Clone() as Osoba;
            wydrukujKolekcję(zasadowaKolekcja);
            wydrukujKolekcję(klony);
            // Deferred query: ElementAt re-runs Clone, so this rename lands on a fresh clone that
            // is dropped at once, and the next print shows new clones, none named "Barnaba".
            klony.ElementAt(0).Imię = "Barnaba";
            wydrukujKolekcję(zasadowaKolekcja);
            wydrukujKolekcję(klony);

            Console.WriteLine("--------------------------");

            // Projekcja na typ anonimowy
            var imionaINazwiska = from Osoba osoba in zasadowaKolekcja
                                  where !osoba.Imię.EndsWith("a")
                                  orderby osoba.Wiek descending
                                  select new { osoba.Imię, osoba.Nazwisko };
            wydrukujKolekcję(zasadowaKolekcja);
            wydrukujKolekcję(imionaINazwiska);

            Console.WriteLine("--------------------------");

            // Grupowanie wg nazwiska bez ostatniej litery
            var grupy = from Osoba osoba in zasadowaKolekcja
                        group osoba by osoba.Nazwisko.Substring(0, osoba.Nazwisko.Length - 1) into grupa
                        select grupa;
            foreach (var grupa in grupy)
            {
                Console.WriteLine("Grupa: " + grupa.Key);
                wydrukujKolekcję(grupa);
                Console.WriteLine();
            }

            // Operacje na zbiorach
            var dorośli = from osoba in zasadowaKolekcja
                          where osoba.Wiek >= 18
                          orderby osoba.Wiek
                          select osoba;
            // The "name ends in a" rule stands for women here; it is case-sensitive and looks only
            // at the last letter.
            var kobiety = from osoba in zasadowaKolekcja
                          where osoba.Imię.EndsWith("a")
                          select osoba;
            wydrukujKolekcję(dorośli);
            wydrukujKolekcję(kobiety);
            // Union, Intersect and Except compare Osoba by reference, as Osoba does not override
            // Equals or GetHashCode; the same list objects appear in both inputs, so the sets line
            // up.
            var suma = dorośli.Union(kobiety);
            wydrukujKolekcję(suma);
            var iloczyn = dorośli.Intersect(kobiety);
            wydrukujKolekcję(iloczyn);
            var różnica = dorośli.Except(kobiety);
            wydrukujKolekcję(różnica);

            Console.WriteLine("--------------------------");

            // Łączenie danych
            var telefony = from osoba in zasadowaKolekcja
                           select new { osoba.Id, osoba.NumerTelefonu };
            var daneOsobowe = from osoba in zasadowaKolekcja
                              select new { osoba.Id, osoba.Imię, osoba.Nazwisko };
            wydrukujKolekcję(telefony);
            wydrukujKolekcję(daneOsobowe);
            // Both inputs come from the same list and Ids 6 repeat, so each Id 6 phone row matches
            // both Id 6 name rows: Gordon and Agnieszka each come out twice, paired with either
            // phone record.
            var połączone = from telefon in telefony
                            join personalia in daneOsobowe on telefon.Id equals personalia.Id
                            select new { telefon.Id, personalia.Imię, personalia.Nazwisko, telefon.NumerTelefonu };
            wydrukujKolekcję(połączone);

            // Zapis do pliku XML
            var xml = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("osoby",
                    from osoba in zasadowaKolekcja
                    orderby osoba.Nazwisko, osoba.Imię
                    select new XElement("osoba",
                        new XAttribute("Id", osoba.Id),
                        new XElement("Imię", osoba.Imię),
                        new XElement("Nazwisko", osoba.Nazwisko),
                        new XElement("Wiek", osoba.Wiek))));
            // Writes to the current working directory and overwrites an existing file; the entries
            // are sorted by surname, then first name.
            xml.Save("osoby.xml");
        }
    }
}
