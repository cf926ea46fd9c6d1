/*
 * Lays a grey Label child at (2,1) inside the text box to show the prompt, and keeps it visible
 * only while TextLength is 0. A tap on the label focuses the box underneath. Changes to the back
 * colour and font are copied to the label so it matches the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Controls.belbetix
{
    /// <summary>
    /// A TextBox that shows TextPrompt, greyed, while it is empty. Text stays what was typed.
    /// </summary>
    public class TextBoxWithPrompt : TextBox
    {
        private readonly Label labelPrompt = new Label();

        public TextBoxWithPrompt()
        {
            this.labelPrompt.ForeColor = Color.Gray;
            this.labelPrompt.Location = new Point(2, 1);
            this.labelPrompt.AutoSize = true;
            this.labelPrompt.Click += new EventHandler(this.labelPrompt_Click);
            this.Controls.Add(this.labelPrompt);
        }

        public string TextPrompt
        {
            get { return labelPrompt.Text; }
            set { labelPrompt.Text = value; }
        }

        private void labelPrompt_Click(object sender, EventArgs e)
        {
            Focus();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Checked on every text change, so setting Text to empty from code brings the prompt
            // back and typing one character hides it; focus alone leaves it as it is.
            labelPrompt.Visible = TextLength == 0;
            base.OnTextChanged(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            labelPrompt.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            labelPrompt.Font = Font;
            base.OnFontChanged(e);
        }
    }
}
