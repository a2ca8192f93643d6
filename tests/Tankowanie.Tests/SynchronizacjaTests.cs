/*
 * Tests the Synchronizuj button against a local Python server started for each test, which serves
 * a copy of serwis.xml placed in the home folder. The constructor clears the home folder and
 * registry key, starts the server on a free loopback port and points the default web proxy at it,
 * so web requests that use the default proxy go to that server. Dispose restores the proxy and
 * kills the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Tankowanie.Tests
{
	/// <summary>Synchronizuj against the car service's stand-in, stubs/sync_server.py, on a copy of stubs/serwis.xml.</summary>
	public class SynchronizacjaTests : IDisposable
	{
		readonly Process serwis;
		readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

		public SynchronizacjaTests()
		{
			Okno.Wyczysc();
			string stubs = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binaries' folder until one holding stubs is found; TrimEnd
			// drops a trailing slash so GetDirectoryName gives the parent rather than the same
			// folder.
			while (!Directory.Exists(Path.Combine(stubs, "stubs")))
				stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
			stubs = Path.Combine(stubs, "stubs");
			string dane = Okno.Plik("serwis.xml");
			File.Copy(Path.Combine(stubs, "serwis.xml"), dane);
			// Binding to port 0 makes the OS pick a free port, which is read and then released for
			// the server to use.
			TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
			wolny.Start();
			int port = ((IPEndPoint)wolny.LocalEndpoint).Port;
			wolny.Stop();
			serwis = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(stubs, "sync_server.py"), port, dane)) { UseShellExecute = false });
			// Tries to connect up to 101 times, sleeping 100 ms between tries (about 10 s in all);
			// the SocketException from the last try is rethrown.
			for (int i = 0; ; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", port).Close();
					break;
				}
				catch (SocketException)
				{
					if (i == 100)
						throw;
					System.Threading.Thread.Sleep(100);
				}
			}
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
			// Local cars c2 Polonez and c3 Syrena; the first test expects c2 renamed, c3 marked
			// withdrawn and c1 added.
			File.WriteAllText(Okno.Plik("Cars.xml"), "<cars><car><id>c2</id><name>Polonez</name></car><car><id>c3</id><name>Syrena</name></car></cars>");
		}

		public void Dispose()
		{
			WebRequest.DefaultWebProxy = proxy;
			serwis.Kill();
			serwis.WaitForExit();
		}

		/// <summary>Sets the user and password in Ustawienia, clicks Synchronizuj and closes its message; gives Cars.xml as it was before.</summary>
		static string Synchronizuj(string haslo)
		{
			string przed = null;
			Okno.Uruchom(f =>
			{
				przed = File.ReadAllText(Okno.Plik("Cars.xml"));
				// Two dialogs are answered in order: Ustawienia gets the user and password and OK,
				// then the message after Synchronizuj is closed with OK.
				Okno.Kliknij(f, "UstawieniaBtn");
				Okno.Kliknij(f, "SynchronizujBtn");
			}, d =>
			{
				((UstawieniaForm)d).UzytkownikTB.Text = "kierowca";
				((UstawieniaForm)d).HasloTB.Text = haslo;
				Okno.Kliknij(d, 0);
			}, d => Okno.Odpowiedz(d, DialogResult.OK));
			return przed;
		}

		[Fact]
		public void Synchronizuj_AddsNewRenamesRenamedAndMarksWithdrawnCars()
		{
			Synchronizuj("benzyna");

			var cars = XElement.Load(Okno.Plik("Cars.xml")).Elements("car")
				.ToDictionary(c => (string)c.Element("id"), c => new[] { (string)c.Element("name"), (string)c.Element("del") });
			// c1 comes only from the server, c2 gets its new name, and c3 stays in the file with
			// del=true rather than being removed.
			Assert.Equal(new[] { "Fiat 126p", null }, cars["c1"]);
			Assert.Equal(new[] { "Polonez Caro", null }, cars["c2"]);
			Assert.Equal(new[] { "Syrena", "true" }, cars["c3"]);
			Assert.Equal(3, cars.Count);
		}

		[Fact]
		public void Synchronizuj_WithWrongPassword_LeavesCarsAsTheyWere()
		{
			// A wrong password must leave Cars.xml exactly as it was before the click.
			string przed = Synchronizuj("zle");

			Assert.Equal(przed, File.ReadAllText(Okno.Plik("Cars.xml")));
		}
	}
}
