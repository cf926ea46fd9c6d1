namespace Belbetix.WinMoSquare.WinMobile.Forms
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemLeft;
        private System.Windows.Forms.MenuItem menuItemRight;
        private mirabyte.Mobile.TouchControls.TitleBar titleBar;
        private mirabyte.Mobile.TouchControls.TouchListBox touchListBox;
        private mirabyte.Mobile.TouchControls.ButtonBar buttonBar;
        private Belbetix.WinMoSquare.WinMobile.Controls.belbetix.SignInPanel signInPanel;
        private Belbetix.WinMoSquare.WinMobile.Controls.belbetix.CheckInPanel checkInPanel;
        private Belbetix.WinMoSquare.WinMobile.Controls.belbetix.SearchVenuePanel searchVenuePanel;
        private Belbetix.WinMoSquare.WinMobile.Controls.belbetix.AddVenuePanel addVenuePanel;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Timer timerToggle;
        private System.Windows.Forms.Timer timerGpsStatus;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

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
            this.components = new System.ComponentModel.Container();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuItemLeft = new System.Windows.Forms.MenuItem();
            this.menuItemRight = new System.Windows.Forms.MenuItem();
            this.titleBar = new mirabyte.Mobile.TouchControls.TitleBar();
            this.touchListBox = new mirabyte.Mobile.TouchControls.TouchListBox();
            this.buttonBar = new mirabyte.Mobile.TouchControls.ButtonBar();
            this.signInPanel = new Belbetix.WinMoSquare.WinMobile.Controls.belbetix.SignInPanel();
            this.checkInPanel = new Belbetix.WinMoSquare.WinMobile.Controls.belbetix.CheckInPanel();
            this.searchVenuePanel = new Belbetix.WinMoSquare.WinMobile.Controls.belbetix.SearchVenuePanel();
            this.addVenuePanel = new Belbetix.WinMoSquare.WinMobile.Controls.belbetix.AddVenuePanel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.timerToggle = new System.Windows.Forms.Timer(this.components);
            this.timerGpsStatus = new System.Windows.Forms.Timer(this.components);
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemLeft);
            this.mainMenu.MenuItems.Add(this.menuItemRight);
            // 
            // menuItemLeft
            // 
            this.menuItemLeft.Text = "";
            this.menuItemLeft.Click += new System.EventHandler(this.menuItemLeft_Click);
            // 
            // menuItemRight
            // 
            this.menuItemRight.Text = "";
            this.menuItemRight.Click += new System.EventHandler(this.menuItemRight_Click);
            // 
            // titleBar
            // 
            this.titleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(480, 72);
            this.titleBar.LeftButtonClick += new System.EventHandler(this.titleBar_LeftButtonClick);
            this.titleBar.RightButtonClick += new System.EventHandler(this.titleBar_RightButtonClick);
            // 
            // touchListBox
            // 
            this.touchListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchListBox.Location = new System.Drawing.Point(0, 72);
            this.touchListBox.Name = "touchListBox";
            this.touchListBox.Size = new System.Drawing.Size(480, 488);
            this.touchListBox.ItemClick += new mirabyte.Mobile.TouchControls.TouchListBox.ItemClickEventHandler(this.touchListBox_ItemClick);
            // 
            // buttonBar
            // 
            this.buttonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonBar.Location = new System.Drawing.Point(0, 560);
            this.buttonBar.Name = "buttonBar";
            this.buttonBar.Size = new System.Drawing.Size(480, 80);
            this.buttonBar.LeftButtonClick += new System.EventHandler(this.buttonBar_LeftButtonClick);
            this.buttonBar.RightButtonClick += new System.EventHandler(this.buttonBar_RightButtonClick);
            // 
            // signInPanel
            // 
            this.signInPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signInPanel.Name = "signInPanel";
            this.signInPanel.Visible = false;
            // 
            // checkInPanel
            // 
            this.checkInPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkInPanel.Name = "checkInPanel";
            this.checkInPanel.Visible = false;
            // 
            // searchVenuePanel
            // 
            this.searchVenuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchVenuePanel.Name = "searchVenuePanel";
            this.searchVenuePanel.Visible = false;
            // 
            // addVenuePanel
            // 
            this.addVenuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addVenuePanel.Name = "addVenuePanel";
            this.addVenuePanel.Visible = false;
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Image = Belbetix.WinMoSquare.WinMobile.Properties.ResourcesCommon.belbetix;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // timerToggle
            // 
            this.timerToggle.Interval = 300;
            this.timerToggle.Tick += new System.EventHandler(this.timerToggle_Tick);
            // 
            // timerGpsStatus
            // 
            this.timerGpsStatus.Interval = 1000;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(480, 640);
            this.Controls.Add(this.signInPanel);
            this.Controls.Add(this.touchListBox);
            this.Controls.Add(this.searchVenuePanel);
            this.Controls.Add(this.checkInPanel);
            this.Controls.Add(this.addVenuePanel);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.buttonBar);
            this.Menu = this.mainMenu;
            this.Name = "FormMain";
            this.Text = "WinMoSquare";
            this.ResumeLayout(false);
        }
    }
}
