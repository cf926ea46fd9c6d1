/*
 * Collects the details of a new venue in seven prompted text boxes and shows its position in a
 * label. Callers read the values back through the Venue properties. TouchForm must be assigned
 * before any text box gets focus or UpdateLocation runs, because both go through it. Focus changes
 * switch the panel's own input panel and pass the same state to the form. Latitude and longitude
 * keep their default of 0 until UpdateLocation copies them from the form's CurrentLocation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
  public class AddVenuePanel : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelAddVenue;
    private TextBoxWithPrompt textBoxName;
    private TextBoxWithPrompt textBoxAddress;
    private TextBoxWithPrompt textBoxCrossStreet;
    private TextBoxWithPrompt textBoxCity;
    private TextBoxWithPrompt textBoxState;
    private TextBoxWithPrompt textBoxZipCode;
    private TextBoxWithPrompt textBoxPhone;
    private System.Windows.Forms.Label labelLocation;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
    /// <summary>
    /// A snapshot set only by UpdateLocation; later changes to the form's CurrentLocation do not
    /// reach it until that method runs again.
    /// </summary>
    private double latitude;
    private double longitude;

    public Interfaces.ITouchForm TouchForm { get; set; }

    public string VenueName
    {
      get { return textBoxName.Text; }
    }

    public string VenueAddress
    {
      get { return textBoxAddress.Text; }
      // The only Venue property with a setter, so a caller can pre-fill the address.
      set { textBoxAddress.Text = value; }
    }

    public string VenueCrossStreet
    {
      get { return textBoxCrossStreet.Text; }
    }

    public string VenueCity
    {
      get { return textBoxCity.Text; }
    }

    public string VenueState
    {
      get { return textBoxState.Text; }
    }

    public string VenueZipCode
    {
      get { return textBoxZipCode.Text; }
    }

    public string VenuePhone
    {
      get { return textBoxPhone.Text; }
    }

    public double VenueLatitude
    {
      get { return latitude; }
    }

    public double VenueLongitude
    {
      get { return longitude; }
    }

    public AddVenuePanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clears every field; the position stays until UpdateLocation.
    /// </summary>
    public void Reset()
    {
      // Emptying each box brings its grey prompt back through TextBoxWithPrompt.OnTextChanged.
      this.textBoxName.Text = string.Empty;
      this.textBoxAddress.Text = string.Empty;
      this.textBoxCrossStreet.Text = string.Empty;
      this.textBoxCity.Text = string.Empty;
      this.textBoxState.Text = string.Empty;
      this.textBoxZipCode.Text = string.Empty;
      this.textBoxPhone.Text = string.Empty;
    }

    /// <summary>
    /// The new venue is placed at the form's current location.
    /// </summary>
    public void UpdateLocation()
    {
      latitude = TouchForm.CurrentLocation.Latitude;
      longitude = TouchForm.CurrentLocation.Longitude;
      // Invariant culture keeps the dot as the decimal mark and shows four decimals: 40.74172 and
      // -73.98768 show as "Location: 40.7417, -73.9877".
      this.labelLocation.Text = string.Format(CultureInfo.InvariantCulture, "Location: {0:0.0000}, {1:0.0000}", latitude, longitude);
    }

    private void textBox_GotFocus(object sender, EventArgs e)
    {
      // Every text box shares these two handlers, and the form is told the same state so that its
      // own input panel follows.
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
      // components owns inputPanel, so disposing components also releases the input panel.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.labelAddVenue = new System.Windows.Forms.Label();
      this.textBoxName = new TextBoxWithPrompt();
      this.textBoxAddress = new TextBoxWithPrompt();
      this.textBoxCrossStreet = new TextBoxWithPrompt();
      this.textBoxCity = new TextBoxWithPrompt();
      this.textBoxState = new TextBoxWithPrompt();
      this.textBoxZipCode = new TextBoxWithPrompt();
      this.textBoxPhone = new TextBoxWithPrompt();
      this.labelLocation = new System.Windows.Forms.Label();
      this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
      this.SuspendLayout();
      // 
      // labelAddVenue
      // 
      this.labelAddVenue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.labelAddVenue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.labelAddVenue.ForeColor = Color.FromArgb(48, 88, 144);
      this.labelAddVenue.Location = new Point(3, 2);
      this.labelAddVenue.Name = "labelAddVenue";
      this.labelAddVenue.Size = new Size(474, 40);
      this.labelAddVenue.Text = "Add Venue";
      // 
      // textBoxName
      // 
      this.textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxName.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxName.Location = new Point(3, 45);
      this.textBoxName.Name = "textBoxName";
      this.textBoxName.Size = new Size(474, 41);
      this.textBoxName.TabIndex = 1;
      this.textBoxName.TextPrompt = "Venue name (required)";
      this.textBoxName.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxName.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxAddress
      // 
      this.textBoxAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxAddress.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxAddress.Location = new Point(3, 91);
      this.textBoxAddress.Name = "textBoxAddress";
      this.textBoxAddress.Size = new Size(474, 41);
      this.textBoxAddress.TabIndex = 2;
      this.textBoxAddress.TextPrompt = "Address";
      this.textBoxAddress.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxAddress.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxCrossStreet
      // 
      this.textBoxCrossStreet.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxCrossStreet.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxCrossStreet.Location = new Point(3, 137);
      this.textBoxCrossStreet.Name = "textBoxCrossStreet";
      this.textBoxCrossStreet.Size = new Size(474, 41);
      this.textBoxCrossStreet.TabIndex = 3;
      this.textBoxCrossStreet.TextPrompt = "Cross street";
      this.textBoxCrossStreet.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxCrossStreet.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxCity
      // 
      this.textBoxCity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxCity.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxCity.Location = new Point(3, 183);
      this.textBoxCity.Name = "textBoxCity";
      this.textBoxCity.Size = new Size(474, 41);
      this.textBoxCity.TabIndex = 4;
      this.textBoxCity.TextPrompt = "City";
      this.textBoxCity.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxCity.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxState
      // 
      this.textBoxState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxState.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxState.Location = new Point(3, 229);
      this.textBoxState.Name = "textBoxState";
      this.textBoxState.Size = new Size(474, 41);
      this.textBoxState.TabIndex = 5;
      this.textBoxState.TextPrompt = "State";
      this.textBoxState.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxState.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxZipCode
      // 
      this.textBoxZipCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxZipCode.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxZipCode.Location = new Point(3, 275);
      this.textBoxZipCode.Name = "textBoxZipCode";
      this.textBoxZipCode.Size = new Size(474, 41);
      this.textBoxZipCode.TabIndex = 6;
      this.textBoxZipCode.TextPrompt = "Zip code";
      this.textBoxZipCode.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxZipCode.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // textBoxPhone
      // 
      this.textBoxPhone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBoxPhone.BackColor = Color.FromArgb(225, 237, 191);
      this.textBoxPhone.Location = new Point(3, 321);
      this.textBoxPhone.Name = "textBoxPhone";
      this.textBoxPhone.Size = new Size(474, 41);
      this.textBoxPhone.TabIndex = 7;
      this.textBoxPhone.TextPrompt = "Phone";
      this.textBoxPhone.GotFocus += new EventHandler(this.textBox_GotFocus);
      this.textBoxPhone.LostFocus += new EventHandler(this.textBox_LostFocus);
      // 
      // labelLocation
      // 
      this.labelLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.labelLocation.Font = new Font("Tahoma", 9F, FontStyle.Bold);
      this.labelLocation.ForeColor = Color.FromArgb(48, 88, 144);
      this.labelLocation.Location = new Point(3, 367);
      this.labelLocation.Name = "labelLocation";
      this.labelLocation.Size = new Size(474, 40);
      // 
      // AddVenuePanel
      // 
      this.AutoScaleDimensions = new SizeF(192F, 192F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackColor = Color.White;
      this.Controls.Add(this.labelLocation);
      this.Controls.Add(this.textBoxPhone);
      this.Controls.Add(this.textBoxZipCode);
      this.Controls.Add(this.textBoxState);
      this.Controls.Add(this.textBoxCity);
      this.Controls.Add(this.textBoxCrossStreet);
      this.Controls.Add(this.textBoxAddress);
      this.Controls.Add(this.textBoxName);
      this.Controls.Add(this.labelAddVenue);
      this.Name = "AddVenuePanel";
      this.Size = new Size(480, 488);
      this.ResumeLayout(false);
    }
  }
}
