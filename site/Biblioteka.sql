-- The Biblioteka database: sqlite3 site/Biblioteka.mdb < site/Biblioteka.sql
CREATE TABLE Autor (id_autora INTEGER PRIMARY KEY AUTOINCREMENT, ime TEXT, prezime TEXT);
CREATE TABLE Zanr (id_zanra INTEGER PRIMARY KEY AUTOINCREMENT, zanr TEXT);
CREATE TABLE Izdavac (id_izdavaca INTEGER PRIMARY KEY AUTOINCREMENT, izdavac TEXT);
CREATE TABLE Grupa (id_grupe INTEGER PRIMARY KEY AUTOINCREMENT, grupa TEXT);
CREATE TABLE Knjiga (id_knjige INTEGER PRIMARY KEY AUTOINCREMENT, naziv_knjige TEXT, opis TEXT, godina TEXT,
    id_zanra INTEGER, id_izdavaca INTEGER, id_grupe INTEGER, broj TEXT, autor TEXT, pisacID INTEGER);
CREATE TABLE Knjiga_Autor (id_knjige INTEGER, id_autora INTEGER);

CREATE VIEW ViewKnjiga AS
SELECT k.id_knjige, k.naziv_knjige, z.zanr, i.izdavac, k.godina, g.grupa, k.broj, k.opis, a.id_autora, a.ime, a.prezime
FROM Knjiga k
JOIN Zanr z ON z.id_zanra = k.id_zanra
JOIN Izdavac i ON i.id_izdavaca = k.id_izdavaca
JOIN Grupa g ON g.id_grupe = k.id_grupe
JOIN Knjiga_Autor ka ON ka.id_knjige = k.id_knjige
JOIN Autor a ON a.id_autora = ka.id_autora;

CREATE VIEW KnjigaPregled AS
SELECT k.id_knjige, k.naziv_knjige, k.autor, z.zanr, i.izdavac, k.godina, g.grupa, k.broj, k.opis
FROM Knjiga k
JOIN Zanr z ON z.id_zanra = k.id_zanra
JOIN Izdavac i ON i.id_izdavaca = k.id_izdavaca
JOIN Grupa g ON g.id_grupe = k.id_grupe;
