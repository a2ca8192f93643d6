/*
 * Builds the dialog for typing one refuelling's date, mileage in km and amount in litres, with a
 * toolbar of OK, a separator and cancel at the bottom. The caller shows it modally and learns the
 * choice from DialogResult, which the toolbar click handler sets.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tankowanie {
    /// <summary>
    /// Entry dialog for one refuelling: a new one, or an existing one being edited.
    /// </summary>
    public class WprowadzanieForm : Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label label1;
        private Label label2;
        private Label label3;
        /// <summary>
        /// The three text boxes are public, unlike the labels, so code outside the dialog can fill
        /// and read the date, mileage and amount; the tests set them directly.
        /// </summary>
        public TextBox DataZdarzeniaTB;
        public TextBox PrzebiegTB;
        public TextBox IloscTB;
        private ToolBar toolBar1;
        /// <summary>
        /// Toolbar position 0 with image 1; the separator is position 1 and cancel, with image 0,
        /// is position 2.
        /// </summary>
        private ToolBarButton WprowadzanieOkTBB;
        private ToolBarButton WprowadzanieSepTBB;
        private ToolBarButton WprowadzanieAnulujTBB;
        private ImageList imageList1;
        public WprowadzanieForm(bool AEdycja) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // AEdycja changes only the caption; no field is filled here, so the values for an edit
            // come from outside.
            this.Text = AEdycja ? "Edycja tankowania" : "Nowe tankowanie";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WprowadzanieForm));
			this.label1 = new System.Windows.Forms.Label();
			this.DataZdarzeniaTB = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.PrzebiegTB = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.IloscTB = new System.Windows.Forms.TextBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.WprowadzanieOkTBB = new System.Windows.Forms.ToolBarButton();
			this.WprowadzanieSepTBB = new System.Windows.Forms.ToolBarButton();
			this.WprowadzanieAnulujTBB = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Data";
			// 
			// DataZdarzeniaTB
			// 
			this.DataZdarzeniaTB.Location = new System.Drawing.Point(12, 33);
			this.DataZdarzeniaTB.Name = "DataZdarzeniaTB";
			this.DataZdarzeniaTB.Size = new System.Drawing.Size(150, 21);
			this.DataZdarzeniaTB.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.Text = "Przebieg[km]";
			// 
			// PrzebiegTB
			// 
			this.PrzebiegTB.Location = new System.Drawing.Point(12, 92);
			this.PrzebiegTB.Name = "PrzebiegTB";
			this.PrzebiegTB.Size = new System.Drawing.Size(100, 21);
			this.PrzebiegTB.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 20);
			this.label3.Text = "Ilość[l]";
			// 
			// IloscTB
			// 
			this.IloscTB.Location = new System.Drawing.Point(12, 151);
			this.IloscTB.Name = "IloscTB";
			this.IloscTB.Size = new System.Drawing.Size(100, 21);
			this.IloscTB.TabIndex = 5;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.WprowadzanieOkTBB);
			this.toolBar1.Buttons.Add(this.WprowadzanieSepTBB);
			this.toolBar1.Buttons.Add(this.WprowadzanieAnulujTBB);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// WprowadzanieOkTBB
			// 
			this.WprowadzanieOkTBB.ImageIndex = 1;
			// 
			// WprowadzanieSepTBB
			// 
			this.WprowadzanieSepTBB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// WprowadzanieAnulujTBB
			// 
			this.WprowadzanieAnulujTBB.ImageIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
			// 
			// WprowadzanieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.IloscTB);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.PrzebiegTB);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.DataZdarzeniaTB);
			this.Controls.Add(this.label1);
			this.Name = "WprowadzanieForm";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// On a modal form, setting DialogResult closes it and ShowDialog returns that value. A
		/// click on the separator matches neither button and does nothing.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.WprowadzanieOkTBB) this.DialogResult = DialogResult.OK;
			if (e.Button == this.WprowadzanieAnulujTBB) this.DialogResult = DialogResult.Cancel;
		}
	}
}
