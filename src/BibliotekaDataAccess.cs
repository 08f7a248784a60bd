/*
 * Reads and writes the book catalogue tables over OleDb: authors, books, genres, publishers,
 * groups and the book-author link table. Each method gets an already open connection from
 * ConnectionManager.getConnection, runs one command, then closes that connection. Scalar lookups
 * turn a missing or unconvertible result into a fallback value (0, "0" or "a") instead of
 * throwing. Caller-supplied text goes through positional ? markers, while most integer keys are
 * written straight into the SQL text. Each Get method fills a new DataTable and hands back the
 * same instance through both the out parameter and the return value.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class BibliotekaDataAccess
{
    protected OleDbDataAdapter adapter;
    protected OleDbConnection connection;

    /// <summary>
    /// Returns id_autora of an Autor row whose ime equals the literal in the query; with several
    /// matches ExecuteScalar takes the first column of the first row. If no row matches,
    /// ExecuteScalar returns null, the cast throws, and 0 comes back.
    /// </summary>
    public static int vratiSredstvoID()
    {
        string commandString = string.Format("SELECT id_autora FROM Autor WHERE ime ='Ivo'");
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return (int)rezultat;
        }
        catch (Exception ex)
        {
            return 0;
        }
    }

    public static int vratiKnjigaID()
    {
        // MAX over an empty Knjiga table yields DBNull rather than null; the (int) cast throws in
        // that case and the catch turns it into 0, so 0 is returned when there are no books.
        string commandString = string.Format("SELECT max(id_knjige) from Knjiga");
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return (int)rezultat;
        }
        catch (Exception ex)
        {
            return 0;
        }
    }
    /// <summary>
    /// A missing row gives null, ToString throws and "a" is returned, while a row whose prezime is
    /// NULL yields DBNull, whose ToString gives an empty string instead.
    /// </summary>
    public static string vratiPrezime(int id)
    {
        string commandString = string.Format("SELECT prezime from Autor where id_autora=" + id);
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return rezultat.ToString();
        }
        catch (Exception ex)
        {
            return "a";
        }
    }

    /// <summary>
    /// TOP 1 without ORDER BY picks one of possibly several ViewKnjiga rows for the book, so for a
    /// book with two authors either surname may come back. Fallbacks behave as in vratiPrezime.
    /// </summary>
    public static string vratiTopPrezime(int id)
    {
        string commandString = string.Format("SELECT top 1 prezime from ViewKnjiga where id_knjige=" + id);
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return rezultat.ToString();
        }
        catch (Exception ex)
        {
            return "a";
        }
    }

    /// <summary>
    /// Same row choice as vratiTopPrezime, but returns the author id as text; no matching row gives
    /// "0".
    /// </summary>
    public static string vratiTopId(int id)
    {
        string commandString = string.Format("SELECT top 1 id_autora from ViewKnjiga where id_knjige=" + id);
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return rezultat.ToString();
        }
        catch (Exception ex)
        {
            return "0";
        }
    }

    /// <summary>
    /// Reads the pisacID column of one book; no row, a NULL value or a non-int column type all make
    /// the cast throw, and the catch returns 0.
    /// </summary>
    public static int vratiPisacIDOrder(int id)
    {
        string commandString = string.Format("SELECT pisacID from Knjiga where id_knjige=" + id);
        OleDbConnection conn = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, conn);
        object rezultat = cmd.ExecuteScalar();
        conn.Close();
        try
        {
            return (int)rezultat;
        }
        catch (Exception ex)
        {
            return 0;
        }
    }
    public void UpdateKnjigaOrder(string prezime,int pisacId, int knjigaId)
    {
        // The integer ids are formatted into the SQL, e.g. pisacId 3 and knjigaId 12 give "...
        // pisacID = 3 WHERE id_knjige=12", leaving only the single ? for the surname.
        string commandString = string.Format("UPDATE Knjiga SET autor=? , pisacID = {0} WHERE id_knjige={1}", pisacId, knjigaId);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        // A null surname is stored as an empty string; the same ?? "" pattern runs through every
        // text parameter in this class.
        cmd.Parameters.AddWithValue("@prezime", prezime ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void insertKnjiga(string naziv, int zanr, int izdavac, string godina, int grupa, string broj, string opisD)
    {
        // Three ? markers precede the formatted ids and one follows them. OleDb binds parameters
        // by position, not by name, so the four AddWithValue calls below must stay in the order
        // naziv, opis, godina, broj to land in the matching columns.
        string commandString = string.Format("INSERT INTO Knjiga (naziv_knjige,opis,godina,id_zanra,id_izdavaca,id_grupe,broj) VALUES(?,?,?,{0},{1},{2},?)", zanr, izdavac, grupa);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@naziv", naziv ?? "");
        cmd.Parameters.AddWithValue("@opis", opisD ?? "");
        cmd.Parameters.AddWithValue("@godina", godina ?? "");
        cmd.Parameters.AddWithValue("@broj", broj ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void insertPisca(string ime, string prezime)
    {
        string commandString = string.Format("INSERT INTO Autor (ime,prezime) VALUES(?,?)");
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@ime", ime ?? "");
        cmd.Parameters.AddWithValue("@prezime", prezime ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void insertZanr(string zanr)
    {
        string commandString = string.Format("INSERT INTO Zanr (zanr) VALUES(?)");
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@zanr", zanr ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void insertIzdavac(string izdavac)
    {
        string commandString = string.Format("INSERT INTO Izdavac (izdavac) VALUES(?)");
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@izdavac", izdavac ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void insertGrupa(string grupa)
    {
        string commandString = string.Format("INSERT INTO Grupa (grupa) VALUES(?)");
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@grupa", grupa ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void unesiPiscaKnjigu(int knjiga, int pisac)
    {
        // Links a book to an author by their ids; both ids are written as plain numbers into the
        // VALUES list.
        string commandString = string.Format("INSERT INTO Knjiga_Autor (id_knjige,id_autora) VALUES({0},{1})", knjiga, pisac);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.ExecuteNonQuery();
        
        connection.Close();
    }
    public void obrisi(int knjiga, int pisac)
    {
        // Removes only the link row for this book and author pair; the Knjiga and Autor rows
        // themselves stay. If no link matches, ExecuteNonQuery simply affects zero rows.
        string commandString = string.Format("Delete from Knjiga_Autor where id_knjige ={0} and id_autora ={1}", knjiga, pisac);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.ExecuteNonQuery();
        connection.Close();
    }
    public void UpdateKnjige(int idKnjige,string naziv,string opisD,string godina, int zanr, int izdavac, int grupa, string broj)
    {
        // Format indices are not in order: {0} is idKnjige in the WHERE clause at the end, and {1}
        // to {3} are zanr, izdavac and grupa. The ? markers appear as naziv, opis, godina, then
        // broj, and the parameters below are added in exactly that order.
        string commandString = string.Format("UPDATE Knjiga SET naziv_knjige=? , opis = ?, godina =?, id_zanra={1}, id_izdavaca={2}, id_grupe={3},broj=? WHERE id_knjige={0}", idKnjige, zanr, izdavac, grupa);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@naziv", naziv ?? "");
        cmd.Parameters.AddWithValue("@opis", opisD ?? "");
        cmd.Parameters.AddWithValue("@godina", godina ?? "");
        cmd.Parameters.AddWithValue("@broj", broj ?? "");
        cmd.ExecuteNonQuery();
       
        connection.Close();
    }
    public void UpdatePisca(string ime,string prezime,int id)
    {
        // Overwrites both name fields of the author with this id; an unknown id updates zero rows
        // without raising an error.
        string commandString = string.Format("UPDATE Autor SET ime=? , prezime = ? WHERE id_autora={0}", id);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@ime", ime ?? "");
        cmd.Parameters.AddWithValue("@prezime", prezime ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void UpdateZanr(string zanr, int id)
    {
        // Only the name text is bound; the id is formatted into the WHERE clause, so exactly one ?
        // marker needs one parameter.
        string commandString = string.Format("UPDATE Zanr SET zanr=?  WHERE id_zanra={0}", id);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@zanr", zanr ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void UpdateIzdavac(string izdavac, int id)
    {
        string commandString = string.Format("UPDATE Izdavac SET izdavac=?  WHERE id_izdavaca={0}", id);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@izdavac", izdavac ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    public void UpdateGrupa(string grupa, int id)
    {
        string commandString = string.Format("UPDATE Grupa SET grupa=?  WHERE id_grupe={0}", id);
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        cmd.Parameters.AddWithValue("@grupa", grupa ?? "");
        cmd.ExecuteNonQuery();

        connection.Close();
    }
    /// <summary>
    /// Loads every row of KnjigaPregled; callers may use either the out parameter or the return
    /// value, since both refer to one table.
    /// </summary>
    public static DataTable GetKnjiga(out DataTable result)
    {
        string d = "SELECT * from KnjigaPregled";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        // Fill finds the connection already open from getConnection and leaves it open, so the
        // explicit Close after it is still needed.
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetKnjigaById(int idKnjige,out DataTable result)
    {
        // idKnjige is an int, so the concatenation yields e.g. "... where id_knjige=7";
        // string.Format on the next line has no placeholders and returns the text unchanged.
        string d = "SELECT * from ViewKnjiga where id_knjige=" + idKnjige;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetKnjigaPretraga(string ime,string prezime, out DataTable result)
    {
        // The selected columns leave out ime and prezime, so the table holds book data only, one
        // row per matching ViewKnjiga row.
        string d = "SELECT id_knjige,naziv_knjige,zanr, izdavac,godina,grupa,broj,opis from ViewKnjiga where ime like ? and prezime like ?";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        // Each input becomes a prefix pattern: "Iv" turns into "Iv%", and an empty or null string
        // becomes "%", which matches any non-null value in that column.
        cmd.Parameters.AddWithValue("@ime", ime + "%");
        cmd.Parameters.AddWithValue("@prezime", prezime + "%");
        OleDbDataAdapter da = new OleDbDataAdapter(cmd);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetPisci(out DataTable result)
    {
        string d = "SELECT id_autora, ime, prezime from Autor ";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result; 
    }
    public static DataTable GetPisciUpdate(out DataTable result,int id)
    {
        // Returns the Autor rows with this id; an unknown id gives an empty table with the three
        // columns.
        string d = "SELECT id_autora, ime, prezime from Autor where id_autora="+id;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetZanrUpdate(out DataTable result, int id)
    {
        string d = "SELECT id_zanra, zanr from Zanr where id_zanra=" + id;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetIzdavacUpdate(out DataTable result, int id)
    {
        string d = "SELECT id_izdavaca, izdavac from Izdavac where id_izdavaca=" + id;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetGrupaUpdate(out DataTable result, int id)
    {
        string d = "SELECT id_grupe, grupa from Grupa where id_grupe=" + id;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetPisciById(int id,out DataTable result )
    {
        // The id here is a book id: the result lists id_autora, ime and prezime for each
        // ViewKnjiga row of that book.
        string d = "SELECT id_autora, ime, prezime from ViewKnjiga where id_knjige="+id;
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetZanr(out DataTable result)
    {
        // The Zanr, Izdavac and Grupa loaders select all columns, so the table shape follows the
        // database schema.
        string d = "SELECT * from Zanr";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetIzdavac(out DataTable result)
    {
        string d = "SELECT * from Izdavac";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    public static DataTable GetGrupa(out DataTable result)
    {
        string d = "SELECT * from Grupa";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbDataAdapter da = new OleDbDataAdapter(commandString, connection);
        da.Fill(result);
        connection.Close();

        return result;
    }
    /// <summary>
    /// Returns the author names and book description for one book id from ViewKnjiga, one row per
    /// matching view row.
    /// </summary>
    public static DataTable Vrati(string ime, out DataTable result)
    {
        string d = "SELECT ime, prezime, opis from ViewKnjiga where id_knjige=?";
        string commandString = string.Format(d);
        result = new DataTable();
        OleDbConnection connection = ConnectionManager.getConnection();
        OleDbCommand cmd = new OleDbCommand(commandString, connection);
        // The ime argument carries a book id as text; int.Parse throws FormatException for
        // non-numeric text such as "abc" and ArgumentNullException for null, before the query
        // runs.
        cmd.Parameters.AddWithValue("@id", int.Parse(ime));
        OleDbDataAdapter da = new OleDbDataAdapter(cmd);
        da.Fill(result);
        connection.Close();

        return result;
    }
}
