/*
 * Each test sends query strings naming a `metoda` to the site's handler and compares the whole
 * text reply, where a row ends with a newline and its columns are split by tabs. `DodajKnjige`
 * seeds a shared starting set for the book tests. Ids are counted from 1 in each test, so the
 * expected replies can name them outright.
 */
using Xunit;

// One test a job of BibliotekaDataAccess, each through Biblioteka.ashx on a fresh site, then the branches they rest on.
public class BibliotekaTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for every test, so this initializer gives each test
    /// its own site and its own empty database.
    /// </summary>
    private readonly Sajt sajt = Sajt.Novi();

    /// <summary>
    /// Returns the reply body as text; an empty string means the query gave no rows.
    /// </summary>
    private string Posalji(string upit)
    {
        return sajt.Posalji(upit);
    }

    // Books 1 and 2 with genre, publisher and group 1; authors 1 Ivo Andric and 2 Mesa Selimovic.
    private void DodajKnjige()
    {
        // The genre, publisher and group go in first, so the ids of 1 given to the two books refer
        // to existing rows. The books then get ids 1 and 2, and the authors get ids 1 and 2 in the
        // order they are inserted.
        Posalji("metoda=insertZanr&zanr=Roman");
        Posalji("metoda=insertIzdavac&izdavac=Prosvjeta");
        Posalji("metoda=insertGrupa&grupa=Lektira");
        Posalji("metoda=insertKnjiga&naziv=Na Drini cuprija&zanr=1&izdavac=1&godina=1945&grupa=1&broj=12&opisD=Kronika");
        Posalji("metoda=insertKnjiga&naziv=Dervis i smrt&zanr=1&izdavac=1&godina=1966&grupa=1&broj=3&opisD=Roman");
        Posalji("metoda=insertPisca&ime=Ivo&prezime=Andric");
        Posalji("metoda=insertPisca&ime=Mesa&prezime=Selimovic");
    }

    [Fact]
    public void AuthorsAreAddedListedFetchedAndEdited()
    {
        Posalji("metoda=insertPisca&ime=Ivo&prezime=Andric");
        Posalji("metoda=insertPisca&ime=Mesa&prezime=Selimovic");
        Posalji("metoda=UpdatePisca&ime=Ivan&prezime=Andric&id=1");
        // The update replaces only author 1's first name, and the listing comes back in id order.
        Assert.Equal("1\tIvan\tAndric\n2\tMesa\tSelimovic\n", Posalji("metoda=GetPisci"));
        Assert.Equal("2\tMesa\tSelimovic\n", Posalji("metoda=GetPisciUpdate&id=2"));
        Assert.Equal("Selimovic", Posalji("metoda=vratiPrezime&id=2"));
    }

    [Fact]
    public void GenresAreAddedListedFetchedAndEdited()
    {
        Posalji("metoda=insertZanr&zanr=Roman");
        Posalji("metoda=insertZanr&zanr=Drama");
        Posalji("metoda=UpdateZanr&zanr=Pripovijetka&id=1");
        Assert.Equal("1\tPripovijetka\n2\tDrama\n", Posalji("metoda=GetZanr"));
        Assert.Equal("2\tDrama\n", Posalji("metoda=GetZanrUpdate&id=2"));
    }

    [Fact]
    public void PublishersAreAddedListedFetchedAndEdited()
    {
        Posalji("metoda=insertIzdavac&izdavac=Prosvjeta");
        Posalji("metoda=insertIzdavac&izdavac=Svjetlost");
        Posalji("metoda=UpdateIzdavac&izdavac=Nolit&id=1");
        Assert.Equal("1\tNolit\n2\tSvjetlost\n", Posalji("metoda=GetIzdavac"));
        Assert.Equal("2\tSvjetlost\n", Posalji("metoda=GetIzdavacUpdate&id=2"));
    }

    [Fact]
    public void GroupsAreAddedListedFetchedAndEdited()
    {
        Posalji("metoda=insertGrupa&grupa=Lektira");
        Posalji("metoda=insertGrupa&grupa=Poezija");
        Posalji("metoda=UpdateGrupa&grupa=Strucna&id=1");
        Assert.Equal("1\tStrucna\n2\tPoezija\n", Posalji("metoda=GetGrupa"));
        Assert.Equal("2\tPoezija\n", Posalji("metoda=GetGrupaUpdate&id=2"));
    }

    [Fact]
    public void AddedBookGivesItsId()
    {
        // With no books the query answers 0. After `DodajKnjige` adds two books it gives 2, the
        // highest id.
        Assert.Equal("0", Posalji("metoda=vratiKnjigaID"));
        DodajKnjige();
        Assert.Equal("2", Posalji("metoda=vratiKnjigaID"));
    }

    [Fact]
    public void BookDetailsAreShownAndEdited()
    {
        DodajKnjige();
        Posalji("metoda=insertZanr&zanr=Drama");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=1");
        Posalji("metoda=UpdateKnjige&idKnjige=1&naziv=Travnicka hronika&opisD=Konzuli&godina=1942&zanr=2&izdavac=1&grupa=1&broj=7");
        // The row holds the book's new fields with genre 2 shown by its name, Drama, followed by
        // the id and names of the author linked before the update.
        Assert.Equal("1\tTravnicka hronika\tDrama\tProsvjeta\t1942\tLektira\t7\tKonzuli\t1\tIvo\tAndric\n",
            Posalji("metoda=GetKnjigaById&idKnjige=1"));
    }

    [Fact]
    public void BookAuthorsAreLinkedListedAndUnlinked()
    {
        DodajKnjige();
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=1");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=2");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=2&pisac=2");
        Assert.Equal("1\tIvo\tAndric\n2\tMesa\tSelimovic\n", Posalji("metoda=GetPisciById&id=1"));
        // This removes only the link from book 1 to author 2. Book 2's link to the same author
        // stays, as the last assertion checks.
        Posalji("metoda=obrisi&knjiga=1&pisac=2");
        Assert.Equal("1\tIvo\tAndric\n", Posalji("metoda=GetPisciById&id=1"));
        Assert.Equal("2\tMesa\tSelimovic\n", Posalji("metoda=GetPisciById&id=2"));
    }

    [Fact]
    public void FirstAuthorIsRecordedOnTheBookForTheOverview()
    {
        DodajKnjige();
        Posalji("metoda=unesiPiscaKnjigu&knjiga=2&pisac=2");
        // These give the surname and id of book 2's first linked author. `UpdateKnjigaOrder` then
        // stores them on the book itself.
        string prezime = Posalji("metoda=vratiTopPrezime&id=2");
        string pisacId = Posalji("metoda=vratiTopId&id=2");
        Assert.Equal("Selimovic", prezime);
        Assert.Equal("2", pisacId);
        Posalji("metoda=UpdateKnjigaOrder&prezime=" + prezime + "&pisacId=" + pisacId + "&knjigaId=2");
        Assert.Equal("2", Posalji("metoda=vratiPisacIDOrder&id=2"));
        // The third column holds the stored surname. It is empty for book 1, which never had one
        // recorded.
        Assert.Equal("1\tNa Drini cuprija\t\tRoman\tProsvjeta\t1945\tLektira\t12\tKronika\n" +
            "2\tDervis i smrt\tSelimovic\tRoman\tProsvjeta\t1966\tLektira\t3\tRoman\n", Posalji("metoda=GetKnjiga"));
    }

    [Fact]
    public void BooksAreSearchedByTheStartOfTheAuthorsNames()
    {
        DodajKnjige();
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=1");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=2&pisac=2");
        // "Iv" and "And" are prefixes of Ivo and Andric, so only book 1 matches.
        Assert.Equal("1\tNa Drini cuprija\tRoman\tProsvjeta\t1945\tLektira\t12\tKronika\n",
            Posalji("metoda=GetKnjigaPretraga&ime=Iv&prezime=And"));
    }

    [Fact]
    public void BookAuthorsAndDescriptionByIdAsText()
    {
        DodajKnjige();
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=1");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=2");
        // This query takes the book id in the `ime` parameter. It returns one row per linked
        // author, and each row repeats the book's description.
        Assert.Equal("Ivo\tAndric\tKronika\nMesa\tSelimovic\tKronika\n", Posalji("metoda=Vrati&ime=1"));
    }

    [Fact]
    public void IdOfTheAuthorNamedIvo()
    {
        Posalji("metoda=insertPisca&ime=Mesa&prezime=Selimovic");
        Posalji("metoda=insertPisca&ime=Ivo&prezime=Andric");
        // Mesa is inserted first, so Ivo gets id 2. A 2 here shows the lookup goes by the first
        // name, not by position.
        Assert.Equal("2", Posalji("metoda=vratiSredstvoID"));
    }

    [Fact]
    public void LookupsWithoutARowGiveTheirDefaults()
    {
        DodajKnjige();
        // No author has id 9, and book 1 has no linked author. The lookups therefore fall back to
        // "a" for a surname and "0" for an id.
        Assert.Equal("a", Posalji("metoda=vratiPrezime&id=9"));
        Assert.Equal("a", Posalji("metoda=vratiTopPrezime&id=1"));
        Assert.Equal("0", Posalji("metoda=vratiTopId&id=1"));
    }

    [Fact]
    public void TextLeftOutIsStoredEmpty()
    {
        DodajKnjige();
        // `prezime` is left out here. The later match with an empty surname prefix shows that the
        // missing surname was stored as empty text.
        Posalji("metoda=insertPisca&ime=Homer");
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=3");
        Assert.Equal("1\tNa Drini cuprija\tRoman\tProsvjeta\t1945\tLektira\t12\tKronika\n",
            Posalji("metoda=GetKnjigaPretraga&ime=Hom&prezime="));
    }

    [Fact]
    public void SearchNeedsTheStartOfBothNames()
    {
        DodajKnjige();
        Posalji("metoda=unesiPiscaKnjigu&knjiga=1&pisac=1");
        // Both names must match from their first letters. Matching one name only, or a middle part
        // of a name, returns no rows.
        Assert.Equal("", Posalji("metoda=GetKnjigaPretraga&ime=Iv&prezime=Sel"));
        Assert.Equal("", Posalji("metoda=GetKnjigaPretraga&ime=Me&prezime=And"));
        Assert.Equal("", Posalji("metoda=GetKnjigaPretraga&ime=vo&prezime=ndric"));
    }
}
