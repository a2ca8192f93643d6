/*
 * Shows records in a three-column details list, where each row is a ListViewItemId holding an id
 * that is not displayed. The toolbar buttons and the context menu both lead to the same add, edit
 * and remove routines. Adding and editing are handed to the MainForm passed to the constructor.
 * Removal asks for confirmation, then gives MainForm each row's id and drops the row. Callers fill
 * the list through DodajPozycje.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tankowanie
{
	public class PrzegladForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set in the constructor and used by every add, edit and remove action, so it must not be
		/// null.
		/// </summary>
		private MainForm FormaGlowna;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader DataCH;
		private System.Windows.Forms.ColumnHeader PrzebiegCH;
		private System.Windows.Forms.ColumnHeader IloscCH;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton PrzegladDodajTBB;
		private System.Windows.Forms.ToolBarButton PrzegladSep1TBB;
		private System.Windows.Forms.ToolBarButton PrzegladUsunTBB;
		public System.Windows.Forms.ListView ZdarzeniaLV;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem UsunMI;
		private System.Windows.Forms.MenuItem DodajMI;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBarButton PrzegladEdytujTBB;
		private System.Windows.Forms.ToolBarButton PrzegladSep2TBB;
		private System.Windows.Forms.MenuItem EdytujMI;
		private System.Windows.Forms.MenuItem menuItem2;

		public PrzegladForm(MainForm AFormaGlowna)
		{
			InitializeComponent();
			FormaGlowna = AFormaGlowna;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrzegladForm));
			this.ZdarzeniaLV = new System.Windows.Forms.ListView();
			this.DataCH = new System.Windows.Forms.ColumnHeader();
			this.PrzebiegCH = new System.Windows.Forms.ColumnHeader();
			this.IloscCH = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.DodajMI = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.EdytujMI = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.UsunMI = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.PrzegladDodajTBB = new System.Windows.Forms.ToolBarButton();
			this.PrzegladSep1TBB = new System.Windows.Forms.ToolBarButton();
			this.PrzegladEdytujTBB = new System.Windows.Forms.ToolBarButton();
			this.PrzegladSep2TBB = new System.Windows.Forms.ToolBarButton();
			this.PrzegladUsunTBB = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// ZdarzeniaLV
			// 
			this.ZdarzeniaLV.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.DataCH,
																						   this.PrzebiegCH,
																						   this.IloscCH});
			this.ZdarzeniaLV.ContextMenu = this.contextMenu1;
			this.ZdarzeniaLV.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ZdarzeniaLV.Location = new System.Drawing.Point(0, 0);
			this.ZdarzeniaLV.Name = "ZdarzeniaLV";
			this.ZdarzeniaLV.Size = new System.Drawing.Size(240, 268);
			this.ZdarzeniaLV.TabIndex = 0;
			this.ZdarzeniaLV.View = System.Windows.Forms.View.Details;
			this.ZdarzeniaLV.SelectedIndexChanged += new System.EventHandler(this.ZdarzeniaLV_SelectedIndexChanged);
			// 
			// DataCH
			// 
			this.DataCH.Text = "Data";
			this.DataCH.Width = 90;
			// 
			// PrzebiegCH
			// 
			this.PrzebiegCH.Text = "Przebieg[km]";
			this.PrzebiegCH.Width = 80;
			// 
			// IloscCH
			// 
			this.IloscCH.Text = "Ilość[l]";
			this.IloscCH.Width = 60;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.DodajMI,
																						 this.menuItem1,
																						 this.EdytujMI,
																						 this.menuItem2,
																						 this.UsunMI});
			// 
			// DodajMI
			// 
			this.DodajMI.Text = "Dodaj";
			this.DodajMI.Click += new System.EventHandler(this.DodajMI_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// EdytujMI
			// 
			this.EdytujMI.Text = "Edytuj";
			this.EdytujMI.Click += new System.EventHandler(this.EdytujMI_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// UsunMI
			// 
			this.UsunMI.Enabled = false;
			this.UsunMI.Text = "Usuń";
			this.UsunMI.Click += new System.EventHandler(this.UsunMI_Click);
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.PrzegladDodajTBB,
																						this.PrzegladSep1TBB,
																						this.PrzegladEdytujTBB,
																						this.PrzegladSep2TBB,
																						this.PrzegladUsunTBB});
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// PrzegladDodajTBB
			// 
			this.PrzegladDodajTBB.ImageIndex = 0;
			// 
			// PrzegladSep1TBB
			// 
			this.PrzegladSep1TBB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// PrzegladEdytujTBB
			// 
			this.PrzegladEdytujTBB.Enabled = false;
			this.PrzegladEdytujTBB.ImageIndex = 2;
			// 
			// PrzegladSep2TBB
			// 
			this.PrzegladSep2TBB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// PrzegladUsunTBB
			// 
			this.PrzegladUsunTBB.Enabled = false;
			this.PrzegladUsunTBB.ImageIndex = 1;
			// 
			// PrzegladForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ZdarzeniaLV,
																		  this.toolBar1});
			this.KeyPreview = true;
			this.Name = "PrzegladForm";
			this.Text = "Przegląd";
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons match no branch and do nothing.
			if(e.Button==this.PrzegladDodajTBB)
				DodajClick();
			else if(e.Button==this.PrzegladEdytujTBB)
				EdytujClick();
			else if(e.Button==this.PrzegladUsunTBB)
				UsunClick();
		}

		private void ZdarzeniaLV_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Edit and remove start disabled and are enabled only while at least one row is
			// selected; the chained assignments keep all four controls in step.
			PrzegladUsunTBB.Enabled = ZdarzeniaLV.SelectedIndices.Count>0;
			UsunMI.Enabled = PrzegladUsunTBB.Enabled;
			PrzegladEdytujTBB.Enabled = UsunMI.Enabled;
			EdytujMI.Enabled = PrzegladEdytujTBB.Enabled;
		}

		public void DodajPozycje(string AId, string AData, string APrzebieg, string AIlosc)
		{
			string[] LBuf;
			ListViewItemId LPozycja;

			// The cell order must match the column order.
			LBuf = new string[]{AData, APrzebieg, AIlosc};
			LPozycja = new ListViewItemId(AId, LBuf);
			ZdarzeniaLV.Items.Add(LPozycja);
		}


		private void DodajClick()
		{
			FormaGlowna.WprowadzPozycjeTankowania(this);
		}

		private void EdytujClick()
		{
			// The main form is called once per selected row.
			foreach(int i in ZdarzeniaLV.SelectedIndices)
			{
				FormaGlowna.EdytujPozycjeTankowania((ListViewItemId)ZdarzeniaLV.Items[i]);
			}
		}

		private void DodajMI_Click(object sender, System.EventArgs e)
		{
			DodajClick();
		}

		private void UsunClick()
		{
			// Button2 makes No the default, so pressing Enter cancels the removal.
			if(MessageBox.Show("Na pewno usunąć zapis ?", "Ostrzeżenie", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				// The indices are copied first because removing items changes SelectedIndices
				// while it is being walked.
				int[] LIndeksy = new int[ZdarzeniaLV.SelectedIndices.Count];
				ZdarzeniaLV.SelectedIndices.CopyTo(LIndeksy, 0);
				Array.Sort(LIndeksy);
				// Rows are removed from the highest index down so earlier indices stay valid. With
				// rows 1 and 3 selected, 3 goes first, then 1. Going upward would remove 1, and
				// index 3 would then point at the former row 4.
				for(int j = LIndeksy.Length - 1; j >= 0; j--)
				{
					int i = LIndeksy[j];
					// The main form is told the id before RemoveAt, because the id is read from
					// the item itself.
					FormaGlowna.UsunPozycjeTankowania(((ListViewItemId)ZdarzeniaLV.Items[i]).id);
					ZdarzeniaLV.Items.RemoveAt(i);
				}
			}
		}

		private void UsunMI_Click(object sender, System.EventArgs e)
		{
			UsunClick();
		}

		private void EdytujMI_Click(object sender, System.EventArgs e)
		{
			EdytujClick();
		}
	}
}
