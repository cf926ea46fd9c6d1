/*
 * A panel with a search text box whose Query property reads and writes the box's text. Gaining
 * focus turns the on-screen input panel on and losing focus turns it off, and each change is
 * passed to the hosting form through SetInputEnabled.
 */
using System;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
    public partial class SearchVenuePanel : UserControl
    {
    	public SearchVenuePanel()
        {
            InitializeComponent();
        }

    	/// <summary>
    	/// Must be set before the text box can get focus, since both focus handlers call it without
    	/// a null check.
    	/// </summary>
    	public ITouchForm TouchForm { get; set; }

        public string Query
        {
            get { return textBoxQuery.Text; }
            set { textBoxQuery.Text = value; }
        }

        private void textBox_GotFocus(object sender, EventArgs e)
        {
            inputPanel.Enabled = true;
            TouchForm.SetInputEnabled(inputPanel.Enabled);
        }

        private void textBox_LostFocus(object sender, EventArgs e)
        {
            inputPanel.Enabled = false;
            TouchForm.SetInputEnabled(inputPanel.Enabled);
        }

        private void labelQuery_ParentChanged(object sender, EventArgs e)
        {
        }

        private void textBoxQuery_TextChanged(object sender, EventArgs e)
        {
        }
    }
}
