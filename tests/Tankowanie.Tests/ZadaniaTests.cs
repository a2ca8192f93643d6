/*
 * Exercises the program's jobs end to end through Okno. Each test starts with an empty home folder
 * and no registry key, writes any input XML there, and runs MainForm. It clicks the main buttons
 * and answers each dialog in the order it opens. Afterwards it checks the list view contents,
 * Tankowania.xml, Cars.xml or the registry.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Pt.Samochod.Pomocnicze;
using Xunit;

namespace Tankowanie.Tests
{
	/// <summary>One test a job of the program, driven through its own windows.</summary>
	public class ZadaniaTests
	{
		/// <summary>
		/// Entries a, b and c in date order; the edit and delete tests rely on b being row and
		/// entry 1.
		/// </summary>
		const string TrzyTankowania = "<tankowania>"
			+ "<tankowanie><id>a</id><data>2026-01-01 8:00:00</data><przebieg>1000</przebieg><ilosc>40</ilosc></tankowanie>"
			+ "<tankowanie><id>b</id><data>2026-02-01 9:00:00</data><przebieg>1500</przebieg><ilosc>35</ilosc></tankowanie>"
			+ "<tankowanie><id>c</id><data>2026-03-01 10:00:00</data><przebieg>2000</przebieg><ilosc>30</ilosc></tankowanie>"
			+ "</tankowania>";

		public ZadaniaTests()
		{
			Okno.Wyczysc();
		}

		/// <summary>
		/// Date, mileage and amount of a row, in the same order as fields 1 to 3 of
		/// Okno.Tankowania.
		/// </summary>
		static string[] Wiersz(ListViewItem w)
		{
			return new[] { w.SubItems[0].Text, w.SubItems[1].Text, w.SubItems[2].Text };
		}

		[Fact]
		public void Start_ListsCarsNotDeleted_CreatesKey_AndGivesEntriesIds()
		{
			// Car 2 has del=true so it must be left out of PojazdCB; the existing entry has no id,
			// which the program must add.
			File.WriteAllText(Okno.Plik("Cars.xml"), "<cars><car><id>1</id><name>Fiat</name></car><car><id>2</id><name>Syrena</name><del>true</del></car></cars>");
			File.WriteAllText(Okno.Plik("Tankowania.xml"), "<tankowania><tankowanie><data>2026-01-01 8:00:00</data><przebieg>1000</przebieg><ilosc>40</ilosc></tankowanie></tankowania>");
			string[] pojazdy = null;
			Okno.Uruchom(f =>
			{
				pojazdy = ((ComboBox)f.Controls["PojazdCB"]).Items.Cast<object>().Select(o => o.ToString()).ToArray();
				Okno.Kliknij(f, "WprowadzBtn");
			}, d => Okno.Wpisz(d, null, "1200", "20"));

			Assert.Equal(new[] { "Fiat" }, pojazdy);
			// The key exists afterwards although Wyczysc deleted it, so the program creates it.
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(Okno.Klucz));
			string[][] t = Okno.Tankowania();
			Assert.Equal(2, t.Length);
			// Only t[0], the entry written without an id, is checked; the new entry comes after
			// it.
			Assert.True(Guid.TryParse(t[0][0], out Guid _));
		}

		[Fact]
		public void Wprowadz_AppendsEntryDatedNow_AndCreatesEmptyCars()
		{
			string data = null;
			Okno.Uruchom(f => Okno.Kliknij(f, "WprowadzBtn"), d =>
			{
				// The date is read before Wpisz, which passes null, so the prefilled date is what
				// gets saved.
				data = ((WprowadzanieForm)d).DataZdarzeniaTB.Text;
				Okno.Wpisz(d, null, "12345", "40,5");
			});

			// The prefilled date must parse as yyyy-MM-dd H:mm:ss and lie within a minute of now.
			DateTime kiedy = DateTime.ParseExact(data, "yyyy-MM-dd H:mm:ss", CultureInfo.InvariantCulture);
			Assert.True(Math.Abs((DateTime.Now - kiedy).TotalMinutes) < 1);
			string[] t = Okno.Tankowania().Single();
			Assert.True(Guid.TryParse(t[0], out Guid _));
			// Values are stored as typed, so 40,5 keeps its comma.
			Assert.Equal(new[] { data, "12345", "40,5" }, t.Skip(1));
			XElement cars = XElement.Load(Okno.Plik("Cars.xml"));
			Assert.Equal("cars", cars.Name.LocalName);
			// With no Cars.xml beforehand, a file with an empty cars root is written.
			Assert.Empty(cars.Elements());
		}

		[Fact]
		public void Przeglad_ListsEveryEntry()
		{
			File.WriteAllText(Okno.Plik("Tankowania.xml"), TrzyTankowania);
			string[][] wiersze = null;
			string[] kolumny = null;
			Okno.Uruchom(f => Okno.Kliknij(f, "PrzegladBtn"), d =>
			{
				ListView lv = ((PrzegladForm)d).ZdarzeniaLV;
				kolumny = lv.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray();
				wiersze = lv.Items.Cast<ListViewItem>().Select(Wiersz).ToArray();
				d.Close();
			});

			Assert.Equal(new[] { "Data", "Przebieg[km]", "Ilość[l]" }, kolumny);
			// Rows must match the file's entries without the id, in file order.
			Assert.Equal(Okno.Tankowania().Select(t => t.Skip(1).ToArray()), wiersze);
		}

		[Fact]
		public void PrzegladDodaj_AddsRowAndEntry()
		{
			File.WriteAllText(Okno.Plik("Tankowania.xml"), TrzyTankowania);
			ListViewItemId nowy = null;
			Okno.Uruchom(f => Okno.Kliknij(f, "PrzegladBtn"), d =>
			{
				ListView lv = ((PrzegladForm)d).ZdarzeniaLV;
				// Menu item 0 opens the entry dialog for a new row, which the second handler fills
				// while this one waits.
				lv.ContextMenu.MenuItems[0].PerformClick();
				// The new row is last and its id must equal that of the fourth entry in the file.
				nowy = (ListViewItemId)lv.Items[lv.Items.Count - 1];
				d.Close();
			}, d => Okno.Wpisz(d, "2026-04-01 11:00:00", "2500", "45"));

			string[] t = Okno.Tankowania()[3];
			Assert.Equal(new[] { nowy.id, "2026-04-01 11:00:00", "2500", "45" }, t);
			Assert.Equal(t.Skip(1), Wiersz(nowy));
		}

		[Fact]
		public void PrzegladEdytuj_ChangesSelectedRowAndItsEntry()
		{
			File.WriteAllText(Okno.Plik("Tankowania.xml"), TrzyTankowania);
			string[] wDialogu = null, wiersz = null;
			bool wlaczonyBezWyboru = true;
			Okno.Uruchom(f => Okno.Kliknij(f, "PrzegladBtn"), d =>
			{
				ListView lv = ((PrzegladForm)d).ZdarzeniaLV;
				// Toolbar button 2, the edit button, must be disabled while no row is selected.
				wlaczonyBezWyboru = d.Controls.OfType<ToolBar>().Single().Buttons[2].Enabled;
				// Selecting row 1 (entry b) and clicking button 2 opens the entry dialog prefilled
				// with b's values.
				lv.Items[1].Selected = true;
				Okno.Kliknij(d, 2);
				wiersz = Wiersz(lv.Items[1]);
				d.Close();
			}, d =>
			{
				WprowadzanieForm w = (WprowadzanieForm)d;
				wDialogu = new[] { w.DataZdarzeniaTB.Text, w.PrzebiegTB.Text, w.IloscTB.Text };
				Okno.Wpisz(d, null, "1600", "36");
			});

			Assert.False(wlaczonyBezWyboru);
			Assert.Equal(new[] { "2026-02-01 9:00:00", "1500", "35" }, wDialogu);
			Assert.Equal(new[] { "2026-02-01 9:00:00", "1600", "36" }, wiersz);
			// Entry b keeps its id and date; only the mileage and amount change.
			Assert.Equal(new[] { "b", "2026-02-01 9:00:00", "1600", "36" }, Okno.Tankowania()[1]);
		}

		[Fact]
		public void PrzegladUsun_AsksThenRemovesSelectedRowsAndEntries()
		{
			File.WriteAllText(Okno.Plik("Tankowania.xml"), TrzyTankowania);
			int poNie = 0;
			string[] zostaly = null;
			Okno.Uruchom(f => Okno.Kliknij(f, "PrzegladBtn"), d =>
			{
				ListView lv = ((PrzegladForm)d).ZdarzeniaLV;
				// Rows a and c are selected. Menu item 4 asks first and is answered No, so 3 rows
				// remain. Toolbar button 4 asks again, and Yes removes both, leaving only b.
				lv.Items[0].Selected = true;
				lv.Items[2].Selected = true;
				lv.ContextMenu.MenuItems[4].PerformClick();
				poNie = lv.Items.Count;
				Okno.Kliknij(d, 4);
				zostaly = lv.Items.Cast<ListViewItemId>().Select(w => w.id).ToArray();
				d.Close();
			}, d => Okno.Odpowiedz(d, DialogResult.No), d => Okno.Odpowiedz(d, DialogResult.Yes));

			Assert.Equal(3, poNie);
			Assert.Equal(new[] { "b" }, zostaly);
			Assert.Equal(new[] { "b" }, Okno.Tankowania().Select(t => t[0]));
		}

		[Fact]
		public void Ustawienia_ShowsDefaults_AndOkStoresBoth()
		{
			string[] domyslne = null;
			Okno.Uruchom(f => Okno.Kliknij(f, "UstawieniaBtn"), d =>
			{
				UstawieniaForm u = (UstawieniaForm)d;
				domyslne = new[] { u.UzytkownikTB.Text, u.HasloTB.Text };
				u.UzytkownikTB.Text = "jan";
				u.HasloTB.Text = "tajne";
				Okno.Kliknij(d, 0);
			});

			// These values are shown when no settings exist yet.
			Assert.Equal(new[] { "uzytkownik", "????????" }, domyslne);
			RegistryKey k = Registry.LocalMachine.OpenSubKey(Okno.Klucz);
			// OK writes both fields under the key as the strings that were typed.
			Assert.Equal("jan", k.GetValue("Uzytkownik"));
			Assert.Equal("tajne", k.GetValue("Haslo"));
		}

		[Fact]
		public void Zakoncz_ClosesTheProgram()
		{
			bool zamkniety = false;
			Okno.Uruchom(f =>
			{
				Okno.Kliknij(f, "ZakonczBtn");
				// IsDisposed is read straight after the click, so ZakonczBtn must close the form
				// before the click returns.
				zamkniety = f.IsDisposed;
			});

			Assert.True(zamkniety);
		}

		[Fact]
		public void EncodePassword_IsUpperCaseHexMd5()
		{
			// The expected value is the MD5 of abc written as uppercase hex with no separators.
			Assert.Equal("90DAD17FCFF9DC007EECF3757E79146E", SzyfrowanieHasel.EncodePassword("abc"));
		}

		[Fact]
		public void UnreadableTankowania_IsNotOverwrittenByANewEntry()
		{
			// A file that is not XML must survive a new entry being saved.
			File.WriteAllText(Okno.Plik("Tankowania.xml"), "to nie jest XML");
			Okno.Uruchom(f => Okno.Kliknij(f, "WprowadzBtn"), d => Okno.Wpisz(d, null, "100", "10"));

			Assert.Equal("to nie jest XML", File.ReadAllText(Okno.Plik("Tankowania.xml")));
		}

		[Fact]
		public void UnreadableCars_IsNotOverwrittenAtStart_AndWprowadzStillWorks()
		{
			File.WriteAllText(Okno.Plik("Cars.xml"), "to nie jest XML");
			// An unreadable Cars.xml must not be rewritten at start or stop the entry dialog from
			// working.
			Okno.Uruchom(f => Okno.Kliknij(f, "WprowadzBtn"), d => Okno.Wpisz(d, null, "100", "10"));

			Assert.Equal("to nie jest XML", File.ReadAllText(Okno.Plik("Cars.xml")));
		}

		[Fact]
		public void Anuluj_InEntryDialogAndUstawienia_ChangesNothing()
		{
			File.WriteAllText(Okno.Plik("Tankowania.xml"), TrzyTankowania);
			// A preset user name shows whether cancelling Ustawienia keeps the old value.
			Registry.LocalMachine.CreateSubKey(Okno.Klucz).SetValue("Uzytkownik", "jan");
			Okno.Uruchom(f =>
			{
				Okno.Kliknij(f, "WprowadzBtn");
				Okno.Kliknij(f, "UstawieniaBtn");
			}, d =>
			{
				((WprowadzanieForm)d).PrzebiegTB.Text = "9999";
				// Button 2 is cancel in both dialogs; the text changed before it must not be
				// saved.
				Okno.Kliknij(d, 2);
			}, d =>
			{
				((UstawieniaForm)d).UzytkownikTB.Text = "ktos";
				Okno.Kliknij(d, 2);
			});

			// Compared as exact text, so cancelling must not rewrite the file even with the same
			// content.
			Assert.Equal(TrzyTankowania, File.ReadAllText(Okno.Plik("Tankowania.xml")));
			Assert.Equal("jan", Registry.LocalMachine.OpenSubKey(Okno.Klucz).GetValue("Uzytkownik"));
		}
	}
}
