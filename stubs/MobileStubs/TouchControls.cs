// Stand-in for mirabyte.Mobile.TouchControls, the touch control library the screens use, which
// can't be had: a small working WinForms replacement with only the members the program calls.
// Image names are a file path or "<resource base name>.<key>", looked up in ResourceAssembly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace mirabyte.Mobile.TouchControls
{
    /// <summary>
    /// Loads the image that a name stands for; a name that resolves to nothing gives null.
    /// </summary>
    internal static class ImageNames
    {
        static readonly Dictionary<string, Image> Cache = new Dictionary<string, Image>();

        public static Image Load(Assembly assembly, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var key = (assembly == null ? string.Empty : assembly.FullName) + "|" + name;
            Image image;
            if (Cache.TryGetValue(key, out image))
                return image;
            var dot = name.LastIndexOf('.');
            // A downloaded file is named as an icon only once it is complete, so it is read once.
            if (File.Exists(name))
                image = Read(File.ReadAllBytes(name));
            else if (assembly != null && dot > 0)
            {
                try
                {
                    var value = new ResourceManager(name.Substring(0, dot), assembly).GetObject(name.Substring(dot + 1));
                    image = value as Image ?? (value is byte[] ? Read((byte[])value) : null);
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            Cache[key] = image;
            return image;
        }

        static Image Read(byte[] bytes)
        {
            try
            {
                return new Bitmap(new MemoryStream(bytes));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Draws a slide from one image to the other: both move in the direction given, so the new
    /// one comes in from the opposite side.
    /// </summary>
    public class SlideAnimator
    {
        public enum SlideDirection
        {
            Up,
            Down,
            Left,
            Right
        }

        const int Frames = 6;
        readonly Image _from;
        readonly Image _to;
        readonly Graphics _graphics;

        public SlideAnimator(Image from, Image to, Graphics graphics)
        {
            _from = from;
            _to = to;
            _graphics = graphics;
        }

        public void Animate(SlideDirection direction)
        {
            var bounds = _graphics.VisibleClipBounds;
            var dx = direction == SlideDirection.Left ? -bounds.Width : direction == SlideDirection.Right ? bounds.Width : 0;
            var dy = direction == SlideDirection.Up ? -bounds.Height : direction == SlideDirection.Down ? bounds.Height : 0;
            for (var frame = 1; frame <= Frames; frame++)
            {
                var part = (float)frame / Frames;
                if (_from != null)
                    _graphics.DrawImage(_from, dx * part, dy * part, bounds.Width, bounds.Height);
                if (_to != null)
                    _graphics.DrawImage(_to, dx * part - dx, dy * part - dy, bounds.Width, bounds.Height);
                Thread.Sleep(15);
            }
        }
    }

    /// <summary>
    /// A bar with a background image and a button at either end; a click on a shown button raises
    /// LeftButtonClick or RightButtonClick.
    /// </summary>
    public abstract class Bar : Control
    {
        Assembly _resourceAssembly;
        string _leftImage, _leftImageDown, _rightImage, _rightImageDown;
        bool _leftShow = true, _rightShow = true;
        int _pressed;

        public event EventHandler LeftButtonClick;
        public event EventHandler RightButtonClick;

        protected Bar()
        {
            DoubleBuffered = true;
            BackgroundImageLayout = ImageLayout.Stretch;
            Font = new Font("Tahoma", 10F, FontStyle.Bold);
        }

        public Assembly ResourceAssembly { get { return _resourceAssembly; } set { _resourceAssembly = value; Invalidate(); } }
        public string LeftButtonImage { get { return _leftImage; } set { _leftImage = value; Invalidate(); } }
        public string LeftButtonImageDown { get { return _leftImageDown; } set { _leftImageDown = value; Invalidate(); } }
        public string RightButtonImage { get { return _rightImage; } set { _rightImage = value; Invalidate(); } }
        public string RightButtonImageDown { get { return _rightImageDown; } set { _rightImageDown = value; Invalidate(); } }
        public bool LeftButtonShow { get { return _leftShow; } set { _leftShow = value; Invalidate(); } }
        public bool RightButtonShow { get { return _rightShow; } set { _rightShow = value; Invalidate(); } }

        Rectangle LeftButton
        {
            get { return new Rectangle(4, 4, Height * 3 / 2, Height - 8); }
        }

        Rectangle RightButton
        {
            get { return new Rectangle(Width - 4 - Height * 3 / 2, 4, Height * 3 / 2, Height - 8); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            if (_leftShow)
                DrawButton(e.Graphics, LeftButton, _pressed == 1 ? _leftImageDown : _leftImage);
            if (_rightShow)
                DrawButton(e.Graphics, RightButton, _pressed == 2 ? _rightImageDown : _rightImage);
        }

        void DrawButton(Graphics graphics, Rectangle bounds, string imageName)
        {
            var image = ImageNames.Load(_resourceAssembly, imageName);
            if (image == null)
                return;
            graphics.DrawImage(image, bounds);
            graphics.DrawRectangle(SystemPens.ControlDark, bounds);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _pressed = _leftShow && LeftButton.Contains(e.Location) ? 1 : _rightShow && RightButton.Contains(e.Location) ? 2 : 0;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var pressed = _pressed;
            _pressed = 0;
            Invalidate();
            if (pressed == 1 && LeftButton.Contains(e.Location) && LeftButtonClick != null)
                LeftButtonClick(this, EventArgs.Empty);
            if (pressed == 2 && RightButton.Contains(e.Location) && RightButtonClick != null)
                RightButtonClick(this, EventArgs.Empty);
        }
    }

    public class TitleBar : Bar
    {
        public string TitleText
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }
    }

    public class ButtonBar : Bar
    {
    }

    /// <summary>
    /// A scrolling list of rows with icon, text, subtext and category icon. A tap selects a row and
    /// raises ItemClick with its index; a drag or the mouse wheel scrolls.
    /// </summary>
    public class TouchListBox : Control
    {
        public class TouchListItem
        {
            public string Name { get; set; }
            public string Text { get; set; }
            public string SubText { get; set; }
            public Assembly ResourceAssembly { get; set; }
            public string CategoryIcon { get; set; }
            public bool IsCategory { get; set; }
            public bool ShowCategoryIcon { get; set; }
            public string ItemIcon { get; set; }
            public bool ShowItemIcon { get; set; }
            public object Tag { get; set; }
        }

        public delegate void ItemClickEventHandler(object sender, int index);

        public event ItemClickEventHandler ItemClick;

        readonly List<TouchListItem> _items = new List<TouchListItem>();
        int _offset, _downY, _downOffset;
        bool _down, _dragged;
        Bitmap _shown;

        public TouchListBox()
        {
            DoubleBuffered = true;
            SelectedIndex = -1;
            ItemHeight = 50;
            ItemBackgroundColor = ItemBackgroundColor2 = Color.White;
            ItemBackgroundColorSelected = SystemColors.Highlight;
            TextColor = SubTextColor = Color.Black;
            TextColorSelected = SubTextColorSelected = Color.White;
        }

        public List<TouchListItem> Items { get { return _items; } }
        public int SelectedIndex { get; set; }
        public int ItemHeight { get; set; }
        public Color ItemBackgroundColor { get; set; }
        public Color ItemBackgroundColor2 { get; set; }
        public Color ItemBackgroundColorSelected { get; set; }
        public Color TextColor { get; set; }
        public Color TextColorSelected { get; set; }
        public Color SubTextColor { get; set; }
        public Color SubTextColorSelected { get; set; }

        /// <summary>
        /// Shows the rows from the top, with none selected.
        /// </summary>
        public void UpdateList()
        {
            UpdateList(false);
        }

        /// <summary>
        /// With keepPosition, the scroll position and selection stay (e.g. when an icon arrives).
        /// </summary>
        public void UpdateList(bool keepPosition)
        {
            if (!keepPosition)
            {
                _offset = 0;
                SelectedIndex = -1;
            }
            Invalidate();
        }

        public void UpdateList(SlideAnimator.SlideDirection slideDirection, bool keepPosition)
        {
            var from = _shown;
            UpdateList(keepPosition);
            if (from == null || !Visible || !IsHandleCreated)
                return;
            using (var graphics = CreateGraphics())
                new SlideAnimator(from, Render(), graphics).Animate(slideDirection);
        }

        Bitmap Render()
        {
            var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (var graphics = Graphics.FromImage(bitmap))
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center })
            {
                graphics.Clear(BackColor);
                for (var index = _offset / ItemHeight; index < _items.Count && index * ItemHeight - _offset < Height; index++)
                {
                    var item = _items[index];
                    var selected = index == SelectedIndex;
                    var row = new Rectangle(0, index * ItemHeight - _offset, Width, ItemHeight);
                    using (var back = new SolidBrush(selected ? ItemBackgroundColorSelected : index % 2 == 0 ? ItemBackgroundColor : ItemBackgroundColor2))
                        graphics.FillRectangle(back, row);

                    var left = 6;
                    var icon = item.ShowItemIcon ? ImageNames.Load(item.ResourceAssembly, item.ItemIcon) : null;
                    if (icon != null)
                        graphics.DrawImage(icon, new Rectangle(4, row.Top + 4, ItemHeight - 8, ItemHeight - 8));
                    if (item.ShowItemIcon)
                        left = ItemHeight + 2;
                    var right = Width - 4;
                    var category = item.ShowCategoryIcon ? ImageNames.Load(item.ResourceAssembly, item.CategoryIcon) : null;
                    if (category != null)
                    {
                        right -= ItemHeight / 2;
                        graphics.DrawImage(category, new Rectangle(right, row.Top + ItemHeight / 4, ItemHeight / 2, ItemHeight / 2));
                    }

                    var text = new RectangleF(left, row.Top, right - left - 4, ItemHeight);
                    using (var brush = new SolidBrush(selected ? TextColorSelected : TextColor))
                    using (var subBrush = new SolidBrush(selected ? SubTextColorSelected : SubTextColor))
                    {
                        if (string.IsNullOrEmpty(item.SubText))
                            graphics.DrawString(item.Text, Font, brush, text, format);
                        else
                        {
                            graphics.DrawString(item.Text, Font, brush, new RectangleF(text.X, text.Y, text.Width, text.Height / 2 + 4), format);
                            graphics.DrawString(item.SubText, Font, subBrush, new RectangleF(text.X, text.Y + text.Height / 2 - 4, text.Width, text.Height / 2), format);
                        }
                    }
                    graphics.DrawLine(SystemPens.ControlDark, 0, row.Bottom - 1, Width, row.Bottom - 1);
                }
            }
            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var shown = Render();
            e.Graphics.DrawImage(shown, 0, 0);
            if (_shown != null)
                _shown.Dispose();
            _shown = shown;
        }

        void ScrollTo(int offset)
        {
            _offset = Math.Max(0, Math.Min(offset, _items.Count * ItemHeight - Height));
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _down = true;
            _dragged = false;
            _downY = e.Y;
            _downOffset = _offset;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_down && Math.Abs(e.Y - _downY) > 8)
                _dragged = true;
            if (_down && _dragged)
                ScrollTo(_downOffset - (e.Y - _downY));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var tap = _down && !_dragged;
            _down = false;
            var index = (e.Y + _offset) / ItemHeight;
            if (!tap || e.Y < 0 || index >= _items.Count)
                return;
            SelectedIndex = index;
            Refresh();
            if (ItemClick != null)
                ItemClick(this, index);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(_offset - e.Delta / 120 * ItemHeight);
        }
    }
}

namespace mirabyte.Mobile.TouchControls.AlphaImageClass
{
    public struct ImageInfo
    {
        public uint Width;
        public uint Height;
    }

    public interface IImage
    {
        void GetImageInfo(out ImageInfo imageInfo);
        void GetThumbnail(uint width, uint height, out IImage thumbnail);
    }

    /// <summary>
    /// Images are System.Drawing bitmaps inside.
    /// </summary>
    public class AlphaImageClass
    {
        class BitmapImage : IImage
        {
            readonly Bitmap _bitmap;

            public BitmapImage(Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            public void GetImageInfo(out ImageInfo imageInfo)
            {
                imageInfo = new ImageInfo { Width = (uint)_bitmap.Width, Height = (uint)_bitmap.Height };
            }

            public void GetThumbnail(uint width, uint height, out IImage thumbnail)
            {
                thumbnail = new BitmapImage(new Bitmap(_bitmap, (int)width, (int)height));
            }
        }

        public static IImage GetAlphaImageFromBytes(byte[] bytes)
        {
            return new BitmapImage(new Bitmap(new MemoryStream(bytes)));
        }

        public static byte[] FileToByteArray(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }
    }
}

namespace mirabyte.Mobile.TouchControls.Dialogs
{
    /// <summary>
    /// A modal message box: the first button gives DialogResult.OK, the second Cancel.
    /// </summary>
    public static class GlassDialog
    {
        public static DialogResult ShowDialog(string title, string text, string button1)
        {
            return ShowDialog(title, text, button1, null);
        }

        public static DialogResult ShowDialog(string title, string text, string button1, string button2)
        {
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(320, 160), MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft };
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, UseMnemonic = false });
                form.Controls.Add(buttons);
                if (button2 != null)
                    buttons.Controls.Add(new Button { Text = button2, DialogResult = DialogResult.Cancel, Width = 90 });
                var first = new Button { Text = button1, DialogResult = DialogResult.OK, Width = 90 };
                buttons.Controls.Add(first);
                form.AcceptButton = first;
                return form.ShowDialog();
            }
        }
    }
}
