// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the phone's soft input panel (a device).
// A desktop has a keyboard, so the panel only keeps its state.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public InputPanel()
        {
        }

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled { get; set; }
    }
}
