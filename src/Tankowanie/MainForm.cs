/*
 * Loads two XML stores from the Personal folder, a car list and a list of tankowanie entries, and
 * keeps them in memory as XmlDocuments that the add, edit and delete methods change in place.
 * Tankowanie changes are saved at once, while car changes are saved only after a synchronisation.
 * MainForm_Load must run first. It opens the registry key holding the service credentials, fills
 * the vehicle combo box and sets BladCzytania, which decides whether any later save may touch
 * disk. Entries are matched by an id child holding a GUID. Synchronisation posts both documents to
 * a web service and merges only the car list from its XML reply.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Pt.Samochod.Pomocnicze;
using System.Net;
using System.Text;
using System.IO;

namespace Tankowanie
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Registry key under HKLM that holds the Uzytkownik and Haslo values; MainForm_Load opens
        /// it for writing and creates it first if it is absent.
        /// </summary>
        private const string regKeyPath = @"SOFTWARE\Systemy\Tankowanie";
        /// <summary>
        /// Element names shared by both XML files, the XPath lookups and the sync reply parser;
        /// changing a spelling here changes what is read from files already on disk.
        /// </summary>
        const string idSynchroData = "synchro_data";
        const string idTankowania = "tankowania";
        const string idName = "name";
        const string idCars = "cars";
        const string idCar = "car";
        const string idTankowanie = "tankowanie";
        const string idPrzebieg = "przebieg";
        const string idIlosc = "ilosc";
        const string idData = "data";
        const string idID = "id";
        const string idDel = "del";
        private System.Windows.Forms.Button WprowadzBtn;
        private System.Windows.Forms.Button UstawieniaBtn;
        private System.Windows.Forms.Button ZakonczBtn;
        private System.Windows.Forms.Button PrzegladBtn;
        private System.Windows.Forms.Button SynchronizujBtn;
        private System.Windows.Forms.ComboBox PojazdCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.BindingSource mainFormBindingSource;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Writable handle to regKeyPath that stays null until MainForm_Load runs, so Uzytkownik
        /// and Haslo cannot be read before the form has loaded.
        /// </summary>
        private Microsoft.Win32.RegistryKey reg;
        /// <summary>
        /// Combo box item for one car: ToString returns the name, which is what the list displays,
        /// while id keeps the key used in the car XML.
        /// </summary>
        public class CarRec
        {
            public CarRec(string aid, string aname)
            {
                id = aid; name = aname;
            }

            public override string ToString()
            {
                return this.name;
            }

            public string id;
            public string name;
        };
        /// <summary>
        /// Set when a data file exists but could not be parsed; every save is skipped while it is
        /// true, so the unreadable file on disk is not overwritten with an empty document.
        /// </summary>
        private bool BladCzytania = true; 
        System.Xml.XmlDocument DocTankowania;
        System.Xml.XmlDocument DocCars;
        /// <summary>
        /// Full file paths, built in MainForm_Load from the Personal special folder.
        /// </summary>
        private string NazwaXmlTankowan;
        private string NazwaXmlCars;

        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.WprowadzBtn = new System.Windows.Forms.Button();
			this.UstawieniaBtn = new System.Windows.Forms.Button();
			this.ZakonczBtn = new System.Windows.Forms.Button();
			this.PrzegladBtn = new System.Windows.Forms.Button();
			this.SynchronizujBtn = new System.Windows.Forms.Button();
			this.PojazdCB = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mainFormBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.SuspendLayout();
			// 
			// WprowadzBtn
			// 
			this.WprowadzBtn.Location = new System.Drawing.Point(58, 35);
			this.WprowadzBtn.Name = "WprowadzBtn";
			this.WprowadzBtn.Size = new System.Drawing.Size(125, 22);
			this.WprowadzBtn.TabIndex = 1;
			this.WprowadzBtn.Text = "Wprowadź";
			this.WprowadzBtn.Click += new System.EventHandler(this.WprowadzBtn_Click);
			// 
			// UstawieniaBtn
			// 
			this.UstawieniaBtn.Location = new System.Drawing.Point(58, 200);
			this.UstawieniaBtn.Name = "UstawieniaBtn";
			this.UstawieniaBtn.Size = new System.Drawing.Size(125, 22);
			this.UstawieniaBtn.TabIndex = 2;
			this.UstawieniaBtn.Text = "Ustawienia";
			this.UstawieniaBtn.Click += new System.EventHandler(this.UstawieniaBtn_Click);
			// 
			// ZakonczBtn
			// 
			this.ZakonczBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ZakonczBtn.Location = new System.Drawing.Point(58, 240);
			this.ZakonczBtn.Name = "ZakonczBtn";
			this.ZakonczBtn.Size = new System.Drawing.Size(125, 22);
			this.ZakonczBtn.TabIndex = 3;
			this.ZakonczBtn.Text = "Zakończ";
			this.ZakonczBtn.Click += new System.EventHandler(this.ZakonczBtn_Click);
			// 
			// PrzegladBtn
			// 
			this.PrzegladBtn.Location = new System.Drawing.Point(58, 9);
			this.PrzegladBtn.Name = "PrzegladBtn";
			this.PrzegladBtn.Size = new System.Drawing.Size(125, 22);
			this.PrzegladBtn.TabIndex = 4;
			this.PrzegladBtn.Text = "Przegląd";
			this.PrzegladBtn.Click += new System.EventHandler(this.PrzegladBtn_Click);
			// 
			// SynchronizujBtn
			// 
			this.SynchronizujBtn.Location = new System.Drawing.Point(58, 137);
			this.SynchronizujBtn.Name = "SynchronizujBtn";
			this.SynchronizujBtn.Size = new System.Drawing.Size(125, 22);
			this.SynchronizujBtn.TabIndex = 5;
			this.SynchronizujBtn.Text = "Synchronizuj";
			this.SynchronizujBtn.Click += new System.EventHandler(this.SynchronizujBtn_Click);
			// 
			// PojazdCB
			// 
			this.PojazdCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.PojazdCB.Location = new System.Drawing.Point(41, 93);
			this.PojazdCB.Name = "PojazdCB";
			this.PojazdCB.Size = new System.Drawing.Size(160, 22);
			this.PojazdCB.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(41, 70);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Pojazd";
			// 
			// mainFormBindingSource
			// 
			this.mainFormBindingSource.DataSource = typeof(Tankowanie.MainForm);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.PojazdCB);
			this.Controls.Add(this.SynchronizujBtn);
			this.Controls.Add(this.PrzegladBtn);
			this.Controls.Add(this.ZakonczBtn);
			this.Controls.Add(this.UstawieniaBtn);
			this.Controls.Add(this.WprowadzBtn);
			this.Name = "MainForm";
			this.Text = "Komputer pokładowy";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Close raises the Closing event, which is handled by MainForm_Closing.
		/// </summary>
		private void ZakonczBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void UstawieniaBtn_Click(object sender, EventArgs e)
		{
			// The dialog is prefilled from the registry, and the values are written back only on
			// OK; Cancel leaves the stored values untouched.
			using (UstawieniaForm uf = new UstawieniaForm())
			{
				uf.UzytkownikTB.Text = Uzytkownik;
				uf.HasloTB.Text = Haslo;
				if (uf.ShowDialog() == DialogResult.OK)
				{
					Uzytkownik = uf.UzytkownikTB.Text;
					Haslo = uf.HasloTB.Text;
				}
			}
		}

		/// <summary>
		/// Backed by the registry; the first read of a missing value stores and returns
		/// "uzytkownik", and Haslo below works the same way with its own default.
		/// </summary>
		public string Uzytkownik
		{
			get { return (string)RegReadDefault("Uzytkownik", "uzytkownik"); }
			set { RegWrite("Uzytkownik", value); }
		}
		public string Haslo
		{
			get { return (string)RegReadDefault("Haslo", "????????"); }
			set { RegWrite("Haslo", value); }
		}

		void RegWrite(string key, Object val)
		{
			reg.SetValue(key, val);
		}

		/// <summary>
		/// Returns the stored value, or, when it is absent, writes val first and reads it back, so
		/// the caller gets what the registry now holds and later reads find it. Example: on a fresh
		/// key, RegReadDefault("Uzytkownik", "uzytkownik") writes and returns "uzytkownik".
		/// </summary>
		Object RegReadDefault(string key, Object val)
		{
			Object res = reg.GetValue(key);
			if (res == null)
			{
				reg.SetValue(key, val);
				res = reg.GetValue(key);
			}
			return res;
		}

		/// <summary>
		/// Overwrites the whole file with the document; callers check BladCzytania before calling
		/// it.
		/// </summary>
		void SaveTankowania()
		{
			this.DocTankowania.Save(NazwaXmlTankowan);
		}

		void SaveCars()
		{
			this.DocCars.Save(NazwaXmlCars);
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKeyPath, true);
			// OpenSubKey returns null for a missing key, so the key is created and then reopened
			// with write access to make reg writable.
			if (reg == null)
			{
				Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regKeyPath);
				reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKeyPath, true);
			}

			NazwaXmlTankowan = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tankowania.xml";
			NazwaXmlCars = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Cars.xml";

			DocCars = new System.Xml.XmlDocument();
			DocTankowania = new System.Xml.XmlDocument();

			// Cleared before reading; each catch below sets it to File.Exists, so a missing file
			// on first run counts as no error and an existing but unparsable one counts as an
			// error.
			BladCzytania = false;

			this.PojazdCB.Items.Clear();
			try
			{
				// A car with any del child is skipped whatever the child's text, and a missing id
				// or name becomes an empty string.
				DocCars.Load(NazwaXmlCars);
				XmlNodeList elemList = DocCars.GetElementsByTagName(idCar);
				foreach (XmlNode node in elemList)
				{
					string id = "";
					string nm = "";
					bool del = false;
					foreach (XmlNode n in node)
					{
						switch (n.Name)
						{
							case idID: id = n.InnerText; break;
							case idName: nm = n.InnerText; break;
							case idDel: del = true; break;
							default: break;
						}
					}
					if (!del)
					{
						this.PojazdCB.Items.Add(new CarRec(id, nm));
					}
				}
			}
			catch
			{
				// Falls back to an empty cars root so that later appends to DocumentElement still
				// work.
				this.DocCars.LoadXml(string.Format("<{0}></{0}>", idCars));
				BladCzytania = System.IO.File.Exists(NazwaXmlCars);
			}
			// On first run this creates the file with an empty root; after a good load it writes
			// the parsed content back.
			if (!BladCzytania)
			{
				this.SaveCars();
			}

			// The tankowanie file is read only when the cars file loaded without error; otherwise
			// it starts as an empty root and saves stay off.
			if (!BladCzytania)
			{
				try
				{
					this.DocTankowania.Load(NazwaXmlTankowan);
					XmlNodeList elemList = DocTankowania.GetElementsByTagName(idTankowanie);
					foreach (XmlNode node in elemList)
					{
						string id = null;
						foreach (XmlNode n in node)
						{
							if (n.Name == idID)
							{
								id = n.InnerText;
							}
						}
						// Entries without an id get a new GUID so UsunPozycjeTankowania and
						// EdytujPozycjeTankowania can find them, but the added ids reach the file
						// only at the next save.
						if (id == null)
						{
							XmlElement idel = DocTankowania.CreateElement(idID);
							idel.InnerText = Guid.NewGuid().ToString();
							node.AppendChild(idel);
						}
					}
				}
				catch
				{
					this.DocTankowania.LoadXml(string.Format("<{0}></{0}>", idTankowania));
					BladCzytania = System.IO.File.Exists(NazwaXmlTankowan);
				}
			}
			else
			{
				this.DocTankowania.LoadXml(string.Format("<{0}></{0}>", idTankowania));
			}
		}

		public void UsunPozycjeTankowania(string AId)
		{
			// Finds the first tankowanie whose id child equals AId; AId must exist, because the
			// node is dereferenced with no null check.
			XmlNode node = DocTankowania.SelectSingleNode(string.Format("descendant::{0}[{1}='{2}']", idTankowanie, idID, AId));
			node.ParentNode.RemoveChild(node);
			if (!BladCzytania)
			{
				this.SaveTankowania();
			}
		}

		public void EdytujPozycjeTankowania(string AId, string AData, string APrzebieg, string AIlosc)
		{
			XmlNode node = DocTankowania.SelectSingleNode(string.Format("descendant::{0}[{1}='{2}']", idTankowanie, idID, AId));
			string data = AData;
			string przebieg = APrzebieg;
			string ilosc = AIlosc;
			// Each local value is set to null once its element is found and overwritten, and
			// whatever stays non-null had no element and is appended below. Example: for an entry
			// holding data and ilosc but no przebieg, both existing elements are updated in place
			// and a new przebieg element is appended at the end.
			foreach (XmlNode n in node)
			{
				switch (n.Name)
				{
					case idData:
						n.InnerText = data;
						data = null;
						break;
					case idPrzebieg:
						n.InnerText = przebieg;
						przebieg = null;
						break;
					case idIlosc:
						n.InnerText = ilosc;
						ilosc = null;
						break;
					default: break;
				}
			}
			// If the caller itself passed null for a field that is missing, nothing is appended
			// for it.
			if (data != null)
			{
				XmlElement idel = DocTankowania.CreateElement(idData);
				idel.InnerText = AData;
				node.AppendChild(idel);
			}
			if (przebieg != null)
			{
				XmlElement idel = DocTankowania.CreateElement(idPrzebieg);
				idel.InnerText = APrzebieg;
				node.AppendChild(idel);
			}
			if (ilosc != null)
			{
				XmlElement idel = DocTankowania.CreateElement(idIlosc);
				idel.InnerText = AIlosc;
				node.AppendChild(idel);
			}
			if (!BladCzytania)
			{
				this.SaveTankowania();
			}
		}

		/// <summary>
		/// Marks the car with a del child of "true" instead of removing it, so the node stays in
		/// DocCars, which is posted whole on sync. Returns true only when the mark changed, so an
		/// unknown id or a car already marked gives false. Nothing is saved here.
		/// </summary>
		public bool UsunPozycjeSamochodu(string AId)
		{
			bool ZroboneCos = false;
			XmlNode node = DocCars.SelectSingleNode(string.Format("descendant::{0}[{1}='{2}']", idCar, idID, AId));
			if (node != null)
			{
				XmlNode dnode = null;
				foreach (XmlNode n in node)
				{
					switch (n.Name)
					{
						case idDel: dnode = n; break;
						default: break;
					}
				}
				if (dnode == null)
				{
					// AppendChild returns the new node, so dnode points at the empty del element
					// and the check below sees an empty string.
					dnode = node.AppendChild(DocCars.CreateElement(idDel));
				}
				ZroboneCos = dnode.InnerText != "true";
				if (ZroboneCos)
				{
					dnode.InnerText = "true";
				}
			}
			return ZroboneCos;
		}

		/// <summary>
		/// Appends a car to the root with no duplicate check and no save, and always returns true.
		/// PojazdCB is filled only in MainForm_Load, so a new car appears there after the next
		/// load.
		/// </summary>
		public bool DodajPozycjeSamochodu(string AId, string ANazwa)
		{
			XmlElement node = DocCars.CreateElement(idCar);
			XmlElement idel = DocCars.CreateElement(idID);
			idel.InnerText = AId;
			node.AppendChild(idel);
			idel = DocCars.CreateElement(idName);
			idel.InnerText = ANazwa;
			node.AppendChild(idel);
			DocCars.DocumentElement.AppendChild(node);
			return true;
		}

		/// <summary>
		/// Builds the entry with children in the order id, data, przebieg, ilosc, then saves at
		/// once unless BladCzytania is set.
		/// </summary>
		public void DodajPozycjeTankowania(string AId, string AData, string APrzebieg, string AIlosc)
		{
			XmlElement node = DocTankowania.CreateElement(idTankowanie);
			XmlElement idel = DocTankowania.CreateElement(idID);
			idel.InnerText = AId;
			node.AppendChild(idel);
			idel = DocTankowania.CreateElement(idData);
			idel.InnerText = AData;
			node.AppendChild(idel);
			idel = DocTankowania.CreateElement(idPrzebieg);
			idel.InnerText = APrzebieg;
			node.AppendChild(idel);
			idel = DocTankowania.CreateElement(idIlosc);
			idel.InnerText = AIlosc;
			node.AppendChild(idel);
			DocTankowania.DocumentElement.AppendChild(node);
			if (!BladCzytania)
			{
				this.SaveTankowania();
			}
		}

		/// <summary>
		/// Treats subitems 0, 1 and 2 as data, przebieg and ilosc; the list row is updated first
		/// and the XML entry is then found by lvi.id.
		/// </summary>
		public void EdytujPozycjeTankowania(ListViewItemId lvi)
		{
			using (WprowadzanieForm wpf = new WprowadzanieForm(true))
			{
				wpf.DataZdarzeniaTB.Text = lvi.SubItems[0].Text;
				wpf.PrzebiegTB.Text = lvi.SubItems[1].Text;
				wpf.IloscTB.Text = lvi.SubItems[2].Text;
				if (wpf.ShowDialog() == DialogResult.OK)
				{
					lvi.SubItems[0].Text = wpf.DataZdarzeniaTB.Text;
					lvi.SubItems[1].Text = wpf.PrzebiegTB.Text;
					lvi.SubItems[2].Text = wpf.IloscTB.Text;
					EdytujPozycjeTankowania(lvi.id, wpf.DataZdarzeniaTB.Text, wpf.PrzebiegTB.Text, wpf.IloscTB.Text);
				}
			}        
		}

		public void WprowadzPozycjeTankowania(PrzegladForm FormaPrzegladu)
		{
			using (WprowadzanieForm wpf = new WprowadzanieForm(false))
			{
				// The default date is the current local time, with the hour written without a
				// leading zero.
				wpf.DataZdarzeniaTB.Text = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				wpf.PrzebiegTB.Text = "";
				wpf.IloscTB.Text = "";
				if (wpf.ShowDialog() == DialogResult.OK)
				{
					// The same GUID goes into the XML and the review list, so a later edit or
					// delete from that list finds the XML node.
					string id = Guid.NewGuid().ToString();
					DodajPozycjeTankowania(id, wpf.DataZdarzeniaTB.Text, wpf.PrzebiegTB.Text, wpf.IloscTB.Text);
					// Null when called from the main form's button; otherwise the new row is also
					// added to the open review list.
					if (FormaPrzegladu != null)
					{
						FormaPrzegladu.DodajPozycje(id, wpf.DataZdarzeniaTB.Text, wpf.PrzebiegTB.Text, wpf.IloscTB.Text);
					}
				}
			}
		}

		private void WprowadzBtn_Click(object sender, System.EventArgs e)
		{
			WprowadzPozycjeTankowania(null);
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Drops the in-memory entries without saving; each change was already saved when it
			// was made, unless BladCzytania was set.
			DocTankowania = null;
		}

		private void PrzegladBtn_Click(object sender, System.EventArgs e)
		{
			using (PrzegladForm pf = new PrzegladForm(this))
			{
				// Missing child elements become empty strings, so every entry appears in the list,
				// incomplete ones included, in document order.
				XmlNodeList elemList = DocTankowania.GetElementsByTagName(idTankowanie);
				foreach (XmlNode node in elemList)
				{
					string id = "";
					string przebieg = "";
					string ilosc = "";
					string data = "";
					foreach (XmlNode n in node)
					{
						switch (n.Name)
						{
							case idPrzebieg:
								przebieg = n.InnerText;
								break;
							case idData:
								data = n.InnerText;
								break;
							case idIlosc:
								ilosc = n.InnerText;
								break;
							case idID:
								id = n.InnerText;
								break;
							default: break;
						}
					}
					pf.DodajPozycje(id, data, przebieg, ilosc);
				}
				pf.ShowDialog();
			}
		}

		private void SynchronizujBtn_Click(object sender, System.EventArgs e)
		{
			// The user name and the password, passed through SzyfrowanieHasel.EncodePassword, go
			// in the query string; both are read from the registry through the properties.
			WebRequest req = WebRequest.Create(string.Format(
				"http://service.example/sync.php?usr={0}&pwd={1}",
				this.Uzytkownik, 
				SzyfrowanieHasel.EncodePassword(this.Haslo)));
			req.Method = "POST";
			UTF8Encoding encoding = new UTF8Encoding();
			XmlDocument xdoc = new XmlDocument();
			// Builds a synchro_data root holding the cars document followed by the tankowania
			// document.
			xdoc.LoadXml(string.Format("<{0}></{0}>",idSynchroData));
			XmlNode xnode = xdoc.DocumentElement;
			xnode.InnerXml = DocCars.OuterXml;
			xnode.InnerXml += DocTankowania.OuterXml;
			
			string PostData = xdoc.OuterXml;
			byte[] PostBytes = encoding.GetBytes(PostData);
			// ContentLength is the UTF-8 byte count, not the string length; for example, a name
			// containing "ó" counts two bytes for that one character.
			req.ContentLength = PostBytes.Length;

			// Pisanie do requesta
			using (Stream newStream = req.GetRequestStream())
			{
				newStream.Write(PostBytes, 0, PostBytes.Length);
			}
			string reply;
			using (WebResponse webresp = req.GetResponse())
			using (Stream respStream = webresp.GetResponseStream())
			using (StreamReader sr = new StreamReader(respStream))
			{
				reply = sr.ReadToEnd();
			}
			XmlDocument xreply = new XmlDocument();
			// With a null XmlResolver, the parser does not fetch external DTDs or entities that
			// the reply refers to.
			xreply.XmlResolver = null;
			bool IsReplyOk = false;
			try
			{
				xreply.LoadXml(reply);
				IsReplyOk = true;
			}
			catch
			{
			}
			// A reply that cannot be parsed, including an empty one, is shown raw, and the sync
			// ends with no local change.
			if (!IsReplyOk)
			{
				MessageBox.Show(string.Format("Nieprawidłowa odpowiedź serwisu „{0}”",reply));
				return;
			}

			int usunieto = 0;
			int dodano = 0;
			int poprawiono = 0;
			bool BylyZmiany = false;
			// Only car elements of the reply are merged. A del car is soft-deleted locally if
			// present, an unknown car is added, and a known car is renamed when its name differs.
			// A del car not held locally is ignored.
			XmlNodeList elemList = xreply.GetElementsByTagName(idCar);
			foreach (XmlNode node in elemList)
			{
				string id = "";
				string nm = "";
				bool del = false;
				foreach (XmlNode n in node)
				{
					switch (n.Name)
					{
						case idID: id = n.InnerText; break;
						case idName: nm = n.InnerText; break;
						case idDel: del = true; break;
						default: break;
					}
				}
				XmlNode carNode = DocCars.SelectSingleNode(string.Format("descendant::{0}[{1}='{2}']", idCar, idID, id));
				if (del)
				{
					if (carNode != null)
					{
						// Counts only when the mark actually changes, so cars already marked
						// deleted do not add to usunieto.
						if (UsunPozycjeSamochodu(id))
						{
							BylyZmiany = true;
							usunieto += 1;
						}
					}
				}
				else if (carNode == null)
				{
					if (DodajPozycjeSamochodu(id, nm))
					{
						BylyZmiany = true;
						dodano += 1;
					}
				}
				else
				{
					XmlNode nameNode = null;
					foreach (XmlNode n in carNode)
					{
						switch (n.Name)
						{
							case idName: nameNode = n; break;
							default: break;
						}
					}
					// A known car must have a name child, since nameNode is used directly.
					if (nm != nameNode.InnerText)
					{
						nameNode.InnerText = nm;
						poprawiono += 1;
						BylyZmiany = true;
					}
				}
			}
			// One save covers all merged changes, and it is skipped when BladCzytania is set.
			if (BylyZmiany && !BladCzytania)
			{
				this.SaveCars();
			}
			// The placeholders are reordered so that each label gets its own counter: {1} is
			// dodano, {2} is poprawiono and {0} is usunieto.
			MessageBox.Show(string.Format("Zsynchronizowano samochody.\n\nDodano {1}\nPoprawiono {2}\nUsunięto {0}", usunieto, dodano, poprawiono));
		}

	}
}
