/*
 * Collects the foursquare username, the password and the automatic sign-in choice, and loads each
 * of them from AppSettings. Fill runs in the constructor and again whenever the panel becomes
 * visible. The checkbox writes into AppSettings.AutoLogIn on every change, while the username and
 * password reach the settings only when a caller reads the two properties. TouchForm must be set
 * before a text box gets focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
  public class SignInPanel : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelSignIn;
    private TextBoxWithPrompt textBoxUsername;
    private TextBoxWithPrompt textBoxPassword;
    private System.Windows.Forms.CheckBox checkBoxAutoLogIn;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

    public Interfaces.ITouchForm TouchForm { get; set; }

    public string Username
    {
      get { return textBoxUsername.Text; }
    }

    public string Password
    {
      get { return textBoxPassword.Text; }
    }

    public SignInPanel()
    {
      InitializeComponent();
      // Fill runs after InitializeComponent because it writes into the controls created there.
      Fill();
    }

    /// <summary>
    /// Takes the username, password and automatic sign-in from the settings, so an automatic
    /// sign-in finds them before the panel is shown.
    /// </summary>
    private void Fill()
    {
      this.textBoxUsername.Text = AppSettings.Username;
      this.textBoxPassword.Text = AppSettings.Password;
      this.checkBoxAutoLogIn.Checked = AppSettings.AutoLogIn;
    }

    private void SignInPanel_VisibleChanged(object sender, EventArgs e)
    {
      // This runs only when the panel becomes visible, so any typed text is replaced by the stored
      // values each time the panel is shown again.
      if (this.Visible)
        Fill();
    }

    /// <summary>
    /// The box is bound to AppSettings.AutoLogIn, which a successful sign-in saves.
    /// </summary>
    private void checkBoxAutoLogIn_CheckedChanged(object sender, EventArgs e)
    {
      // This also fires when Fill sets Checked to a different value, which only writes the stored
      // value back.
      AppSettings.AutoLogIn = this.checkBoxAutoLogIn.Checked;
    }

    private void textBox_GotFocus(object sender, EventArgs e)
    {
      inputPanel.Enabled = true;
      this.TouchForm.SetInputEnabled(inputPanel.Enabled);
    }

    private void textBox_LostFocus(object sender, EventArgs e)
    {
      inputPanel.Enabled = false;
      this.TouchForm.SetInputEnabled(inputPanel.Enabled);
    }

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
      this.labelSignIn = new System.Windows.Forms.Label();
      this.textBoxUsername = new TextBoxWithPrompt();
      this.textBoxPassword = new TextBoxWithPrompt();
      this.checkBoxAutoLogIn = new System.Windows.Forms.CheckBox();
      this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
      this.SuspendLayout();
      // 
      // labelSignIn
      // 
      this.labelSignIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.labelSignIn.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.labelSignIn.ForeColor = Color.FromArgb(48, 88, 144);
      this.labelSignIn.Location = new Point(3, 2);
      this.labelSignIn.Name = "labelSignIn";
      this.labelSignIn.Size = new Size(474, 40);
      this.labelSignIn.Text = "Sign in to foursquare";
      // 
      // textBoxUsername
      // 
      this.textBoxUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxUsername.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxUsername.Location = new Point(3, 45);
      this.textBoxUsername.Name = "textBoxUsername";
      this.textBoxUsername.Size = new Size(474, 41);
      this.textBoxUsername.TabIndex = 1;
      this.textBoxUsername.TextPrompt = "Email or phone";
      this.textBoxUsername.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxUsername.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxPassword
      // 
      this.textBoxPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxPassword.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxPassword.Location = new Point(3, 95);
      this.textBoxPassword.Name = "textBoxPassword";
      this.textBoxPassword.PasswordChar = '*';
      this.textBoxPassword.Size = new Size(474, 41);
      this.textBoxPassword.TabIndex = 2;
      this.textBoxPassword.TextPrompt = "Password";
      this.textBoxPassword.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxPassword.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // checkBoxAutoLogIn
      // 
      this.checkBoxAutoLogIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.checkBoxAutoLogIn.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.checkBoxAutoLogIn.ForeColor = Color.FromArgb(48, 88, 144);
      this.checkBoxAutoLogIn.Location = new Point(3, 145);
      this.checkBoxAutoLogIn.Name = "checkBoxAutoLogIn";
      this.checkBoxAutoLogIn.Size = new Size(471, 40);
      this.checkBoxAutoLogIn.TabIndex = 3;
      this.checkBoxAutoLogIn.Text = "Sign in automatically";
      this.checkBoxAutoLogIn.CheckedChanged += new EventHandler(this.checkBoxAutoLogIn_CheckedChanged);
      // 
      // SignInPanel
      // 
      this.AutoScaleDimensions = new SizeF(192F, 192F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackColor = Color.White;
      this.Controls.Add(this.checkBoxAutoLogIn);
      this.Controls.Add(this.textBoxPassword);
      this.Controls.Add(this.textBoxUsername);
      this.Controls.Add(this.labelSignIn);
      this.Name = "SignInPanel";
      this.Size = new Size(480, 488);
      this.VisibleChanged += new EventHandler(this.SignInPanel_VisibleChanged);
      this.ResumeLayout(false);
    }
  }
}
