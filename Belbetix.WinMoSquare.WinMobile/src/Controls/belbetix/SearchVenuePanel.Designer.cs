using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
    partial class SearchVenuePanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelQuery;
        private TextBoxWithPrompt textBoxQuery;
        private InputPanel inputPanel;
        private System.Windows.Forms.PictureBox pictureBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
           components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchVenuePanel));
            this.labelQuery = new System.Windows.Forms.Label();
            this.textBoxQuery = new Belbetix.WinMoSquare.WinMobile.Controls.belbetix.TextBoxWithPrompt();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // labelQuery
            // 
            this.labelQuery.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelQuery.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(88)))), ((int)(((byte)(144)))));
            this.labelQuery.Location = new System.Drawing.Point(3, 4);
            this.labelQuery.Name = "labelQuery";
            this.labelQuery.Size = new System.Drawing.Size(170, 40);
            this.labelQuery.Text = "Search";
            this.labelQuery.ParentChanged += new System.EventHandler(this.labelQuery_ParentChanged);
            // 
            // textBoxQuery
            // 
            this.textBoxQuery.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(237)))), ((int)(((byte)(191)))));
            this.textBoxQuery.Location = new System.Drawing.Point(3, 47);
            this.textBoxQuery.Name = "textBoxQuery";
            this.textBoxQuery.Size = new System.Drawing.Size(474, 41);
            this.textBoxQuery.TabIndex = 1;
            this.textBoxQuery.TextPrompt = "Search";
            this.textBoxQuery.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            this.textBoxQuery.LostFocus += new System.EventHandler(this.textBox_LostFocus);
            this.textBoxQuery.TextChanged += new System.EventHandler(this.textBoxQuery_TextChanged);
            // 
            // pictureBox
            // 
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Location = new System.Drawing.Point(37, 145);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(400, 100);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // SearchVenuePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.labelQuery);
            this.Controls.Add(this.textBoxQuery);
            this.Name = "SearchVenuePanel";
            this.Size = new System.Drawing.Size(480, 600);
            this.ResumeLayout(false);
        }
    }
}
