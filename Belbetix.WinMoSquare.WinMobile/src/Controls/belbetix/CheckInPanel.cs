/*
 * Panel for writing a check-in shout: a multiline text box with a prompt, a live count of
 * characters left out of 140, and check boxes for telling friends, Twitter and Facebook, read
 * through the properties. Focus on the text box turns the soft input panel on, while losing focus
 * or tapping the panel turns it off, and each change is reported to TouchForm through
 * SetInputEnabled, so TouchForm has to be set before the user touches the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
  public class CheckInPanel : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelCheckIn;
    private TextBoxWithPrompt textBoxShout;
    private System.Windows.Forms.CheckBox checkBoxTellFriends;
    private System.Windows.Forms.CheckBox checkBoxTwitter;
    private System.Windows.Forms.CheckBox checkBoxFacebook;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
    private System.Windows.Forms.Label labelRemainingCharacters;

    public Interfaces.ITouchForm TouchForm { get; set; }

    public string Shout
    {
      get { return textBoxShout.Text; }
    }

    public bool ShoutPrivate
    {
      // Tell my friends starts checked, so by default a shout is not private.
      get { return !checkBoxTellFriends.Checked; }
    }

    public bool ShoutToTwitter
    {
      get { return checkBoxTwitter.Checked; }
    }

    public bool ShoutToFacebook
    {
      get { return checkBoxFacebook.Checked; }
    }

    public CheckInPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clears only the text and leaves the check boxes as they are; setting Text raises
    /// TextChanged, which recomputes the counter.
    /// </summary>
    public void Reset()
    {
      this.textBoxShout.Text = string.Empty;
    }

    private void textBoxShout_GotFocus(object sender, EventArgs e)
    {
      inputPanel.Enabled = true;
      this.TouchForm.SetInputEnabled(inputPanel.Enabled);
    }

    private void textBoxShout_LostFocus(object sender, EventArgs e)
    {
      inputPanel.Enabled = false;
      this.TouchForm.SetInputEnabled(inputPanel.Enabled);
    }

    private void CheckInPanel_Click(object sender, EventArgs e)
    {
      inputPanel.Enabled = false;
      this.TouchForm.SetInputEnabled(inputPanel.Enabled);
    }

    private void textBoxShout_TextChanged(object sender, EventArgs e)
    {
      // The count is not clamped and the text is not cut: 141 characters shows -1 in red, 135
      // shows 5 in yellow, and 130 or fewer shows the normal blue.
      int remainingChars = 140 - this.textBoxShout.Text.Length;
      this.labelRemainingCharacters.Text = remainingChars.ToString();
      if (remainingChars < 0)
        this.labelRemainingCharacters.ForeColor = Color.Red;
      else if (remainingChars < 10)
        this.labelRemainingCharacters.ForeColor = Color.Yellow;
      else
        this.labelRemainingCharacters.ForeColor = Color.FromArgb(48, 88, 144);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sizes and positions are pixels at the 192 DPI given by AutoScaleDimensions and scale by DPI
    /// on other screens.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.labelCheckIn = new System.Windows.Forms.Label();
      this.textBoxShout = new TextBoxWithPrompt();
      this.checkBoxTellFriends = new System.Windows.Forms.CheckBox();
      this.checkBoxTwitter = new System.Windows.Forms.CheckBox();
      this.checkBoxFacebook = new System.Windows.Forms.CheckBox();
      this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
      this.labelRemainingCharacters = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // labelCheckIn
      // 
      this.labelCheckIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.labelCheckIn.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.labelCheckIn.ForeColor = Color.FromArgb(48, 88, 144);
      this.labelCheckIn.Location = new Point(3, 2);
      this.labelCheckIn.Name = "labelCheckIn";
      this.labelCheckIn.Size = new Size(234, 40);
      this.labelCheckIn.Text = "Check In";
      // 
      // textBoxShout
      // 
      this.textBoxShout.Anchor = AnchorStyles.Top;
      this.textBoxShout.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxShout.Location = new Point(3, 45);
      this.textBoxShout.Multiline = true;
      this.textBoxShout.Name = "textBoxShout";
      this.textBoxShout.Size = new Size(474, 254);
      this.textBoxShout.TabIndex = 2;
      this.textBoxShout.TextPrompt = "Tap to add a shout!";
      this.textBoxShout.GotFocus += new EventHandler(this.textBoxShout_GotFocus);
      this.textBoxShout.LostFocus += new EventHandler(this.textBoxShout_LostFocus);
      this.textBoxShout.TextChanged += new EventHandler(this.textBoxShout_TextChanged);
      // 
      // checkBoxTellFriends
      // 
      this.checkBoxTellFriends.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.checkBoxTellFriends.Checked = true;
      this.checkBoxTellFriends.CheckState = CheckState.Checked;
      this.checkBoxTellFriends.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.checkBoxTellFriends.ForeColor = Color.FromArgb(48, 88, 144);
      this.checkBoxTellFriends.Location = new Point(3, 305);
      this.checkBoxTellFriends.Name = "checkBoxTellFriends";
      this.checkBoxTellFriends.Size = new Size(471, 40);
      this.checkBoxTellFriends.TabIndex = 4;
      this.checkBoxTellFriends.Text = "Tell my friends";
      // 
      // checkBoxTwitter
      // 
      this.checkBoxTwitter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.checkBoxTwitter.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.checkBoxTwitter.ForeColor = Color.FromArgb(48, 88, 144);
      this.checkBoxTwitter.Location = new Point(3, 351);
      this.checkBoxTwitter.Name = "checkBoxTwitter";
      this.checkBoxTwitter.Size = new Size(471, 40);
      this.checkBoxTwitter.TabIndex = 5;
      this.checkBoxTwitter.Text = "Send to Twitter";
      // 
      // checkBoxFacebook
      // 
      this.checkBoxFacebook.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.checkBoxFacebook.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.checkBoxFacebook.ForeColor = Color.FromArgb(48, 88, 144);
      this.checkBoxFacebook.Location = new Point(3, 397);
      this.checkBoxFacebook.Name = "checkBoxFacebook";
      this.checkBoxFacebook.Size = new Size(471, 40);
      this.checkBoxFacebook.TabIndex = 6;
      this.checkBoxFacebook.Text = "Send to Facebook";
      // 
      // labelRemainingCharacters
      // 
      this.labelRemainingCharacters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.labelRemainingCharacters.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.labelRemainingCharacters.ForeColor = Color.FromArgb(48, 88, 144);
      this.labelRemainingCharacters.Location = new Point(243, 2);
      this.labelRemainingCharacters.Name = "labelRemainingCharacters";
      this.labelRemainingCharacters.Size = new Size(234, 40);
      this.labelRemainingCharacters.Text = "140";
      this.labelRemainingCharacters.TextAlign = ContentAlignment.TopRight;
      // 
      // CheckInPanel
      // 
      this.AutoScaleDimensions = new SizeF(192F, 192F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackColor = Color.White;
      this.Controls.Add(this.labelRemainingCharacters);
      this.Controls.Add(this.checkBoxFacebook);
      this.Controls.Add(this.checkBoxTwitter);
      this.Controls.Add(this.checkBoxTellFriends);
      this.Controls.Add(this.textBoxShout);
      this.Controls.Add(this.labelCheckIn);
      this.Name = "CheckInPanel";
      this.Size = new Size(480, 488);
      this.Click += new EventHandler(this.CheckInPanel_Click);
      this.ResumeLayout(false);
    }
  }
}
