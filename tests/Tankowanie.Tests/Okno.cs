using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

// WinForms wants one thread: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tankowanie.Tests
{
	/// <summary>
	/// Runs a real MainForm as Program does, and answers the modal dialogs that it opens, one handler a dialog, in order.
	/// </summary>
	static class Okno
	{
		public const string Klucz = @"SOFTWARE\Systemy\Tankowanie";

		public static string Plik(string nazwa)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), nazwa);
		}

		/// <summary>An empty home folder and no settings, as a new user has.</summary>
		public static void Wyczysc()
		{
			Directory.CreateDirectory(Plik(""));
			foreach (string p in Directory.GetFiles(Plik("")))
				File.Delete(p);
			Registry.LocalMachine.DeleteSubKeyTree(Klucz, false);
		}

		/// <summary>The refuellings in ~/Tankowania.xml: id, data, przebieg, ilosc.</summary>
		public static string[][] Tankowania()
		{
			return XDocument.Load(Plik("Tankowania.xml")).Root.Elements("tankowanie")
				.Select(t => new[] { (string)t.Element("id"), (string)t.Element("data"), (string)t.Element("przebieg"), (string)t.Element("ilosc") })
				.ToArray();
		}

		public static void Uruchom(Action<MainForm> kroki, params Action<Form>[] odpowiedzi)
		{
			Exception blad = null;
			Queue<Action<Form>> kolejka = new Queue<Action<Form>>(odpowiedzi);
			HashSet<Form> obsluzone = new HashSet<Form>();
			MainForm f = new MainForm();
			DateTime koniec = DateTime.Now.AddSeconds(30);
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form d = Application.OpenForms.Cast<Form>().LastOrDefault(x => x != f && x.Visible && !obsluzone.Contains(x));
				if (d == null && DateTime.Now > koniec)
				{
					blad = blad ?? new TimeoutException("a dialog was not closed");
					d = Application.OpenForms.Cast<Form>().LastOrDefault(x => x != f && x.Visible);
				}
				if (d == null)
					return;
				obsluzone.Add(d);
				Action<Form> odpowiedz = kolejka.Count > 0 ? kolejka.Dequeue() : null;
				// BeginInvoke lets this timer tick again while the handler waits in a dialog that it opened.
				d.BeginInvoke((MethodInvoker)delegate
				{
					try
					{
						if (odpowiedz == null)
							throw new InvalidOperationException("unexpected dialog " + d.Text);
						odpowiedz(d);
					}
					catch (Exception e)
					{
						blad = blad ?? e;
						d.DialogResult = DialogResult.Cancel;
					}
				});
			};
			f.Shown += delegate
			{
				try
				{
					kroki(f);
				}
				catch (Exception e)
				{
					blad = blad ?? e;
				}
				if (!f.IsDisposed)
					f.Close();
			};
			timer.Start();
			Application.Run(f);
			timer.Dispose();
			if (blad != null)
				ExceptionDispatchInfo.Capture(blad).Throw();
			Assert.Empty(kolejka);
		}

		/// <summary>Clicks a button of the main window.</summary>
		public static void Kliknij(MainForm f, string przycisk)
		{
			((Button)f.Controls[przycisk]).PerformClick();
		}

		/// <summary>Clicks a toolbar button of a dialog, as the mouse does: only an enabled one.</summary>
		public static void Kliknij(Form d, int przycisk)
		{
			ToolBar tb = d.Controls.OfType<ToolBar>().Single();
			Assert.True(tb.Buttons[przycisk].Enabled);
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(tb, new object[] { new ToolBarButtonClickEventArgs(tb.Buttons[przycisk]) });
		}

		/// <summary>Answers a message box with the button of that name (Yes, No, OK).</summary>
		public static void Odpowiedz(Form d, DialogResult r)
		{
			d.Controls.OfType<Button>().First(b => b.Text == r.ToString()).PerformClick();
		}

		/// <summary>Fills the entry dialog and clicks OK.</summary>
		public static void Wpisz(Form d, string data, string przebieg, string ilosc)
		{
			WprowadzanieForm w = (WprowadzanieForm)d;
			if (data != null)
				w.DataZdarzeniaTB.Text = data;
			w.PrzebiegTB.Text = przebieg;
			w.IloscTB.Text = ilosc;
			Kliknij(d, 0);
		}
	}
}
