/*
 * Modal dialog for editing the service user name and password. The caller fills the two public
 * text boxes, shows the dialog with ShowDialog and reads the boxes back on OK. The control box is
 * hidden, so the toolbar buttons are the way to close it, and HasloTB masks its input with
 * asterisks.
 */
using Tankowanie.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tankowanie {
    /// <summary>
    /// Summary description for UstawieniaForm.
    /// </summary>
    public class UstawieniaForm : Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label label1;
        private Label label2;
        /// <summary>
        /// Public so that the caller can prefill and read them directly; no validation is done
        /// here.
        /// </summary>
        public TextBox UzytkownikTB;
        public TextBox HasloTB;
        private ToolBar toolBar1;
        private ToolBarButton UstawieniaOkTBB;
        private ToolBarButton UstawieniaSepTBB;
        private ToolBarButton UstawieniaAnulujTBB;
        private ImageList imageList1;
        public UstawieniaForm() {   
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UstawieniaForm));
			this.label1 = new System.Windows.Forms.Label();
			this.UzytkownikTB = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.HasloTB = new System.Windows.Forms.TextBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.UstawieniaOkTBB = new System.Windows.Forms.ToolBarButton();
			this.UstawieniaSepTBB = new System.Windows.Forms.ToolBarButton();
			this.UstawieniaAnulujTBB = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Użytkownik";
			// 
			// UzytkownikTB
			// 
			this.UzytkownikTB.Location = new System.Drawing.Point(12, 33);
			this.UzytkownikTB.Name = "UzytkownikTB";
			this.UzytkownikTB.Size = new System.Drawing.Size(100, 21);
			this.UzytkownikTB.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.Text = "Hasło";
			// 
			// HasloTB
			// 
			this.HasloTB.Location = new System.Drawing.Point(12, 92);
			this.HasloTB.Name = "HasloTB";
			this.HasloTB.PasswordChar = '*';
			this.HasloTB.Size = new System.Drawing.Size(100, 21);
			this.HasloTB.TabIndex = 3;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.UstawieniaOkTBB);
			this.toolBar1.Buttons.Add(this.UstawieniaSepTBB);
			this.toolBar1.Buttons.Add(this.UstawieniaAnulujTBB);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// UstawieniaOkTBB
			// 
			this.UstawieniaOkTBB.ImageIndex = 1;
			// 
			// UstawieniaSepTBB
			// 
			this.UstawieniaSepTBB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// UstawieniaAnulujTBB
			// 
			this.UstawieniaAnulujTBB.ImageIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
			// 
			// UstawieniaForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.HasloTB);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.UzytkownikTB);
			this.Controls.Add(this.label1);
			this.Name = "UstawieniaForm";
			this.Text = "Ustawienia serwisu";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Setting DialogResult closes the modal form and becomes ShowDialog's return value; a
		/// separator click matches neither test and does nothing.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.UstawieniaOkTBB) this.DialogResult= DialogResult.OK;
			if (e.Button == this.UstawieniaAnulujTBB) this.DialogResult = DialogResult.Cancel;
		}
	}
}
