// Stand-in for the teach-pendant host's SDK: message box, text entry pad and save file dialog.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

    /// <summary>The answer to a message box.</summary>
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs(DialogResult dialogResult, bool checkMark, object state)
        {
            DialogResult = dialogResult;
            CheckMark = checkMark;
            State = state;
        }

        public DialogResult DialogResult { get; }
        /// <summary>Whether the box's check box was ticked.</summary>
        public bool CheckMark { get; }
        /// <summary>The state object given to Show.</summary>
        public object State { get; }
    }

    /// <summary>
    /// The pendant's message box: shown over the owner's window without blocking; the handler
    /// gets the answer when a button is pressed.
    /// </summary>
    public static class GTPUMessageBox
    {
        /// <summary>
        /// When set, message boxes are not shown: this is asked with the text instead, and its
        /// answer goes to the handler at once (with the check box not ticked).
        /// </summary>
        public static Func<string, DialogResult> AutoAnswer;

        /// <summary>An OK box; args may hold the caption and a state object, in that order.</summary>
        public static void Show(Control owner, MessageBoxEventHandler handler, string text, params object[] args)
        {
            string caption = args != null && args.Length > 0 ? args[0] as string : null;
            object state = args != null && args.Length > 1 ? args[1] : null;
            Show(owner, handler, text, caption, MessageBoxIcon.None, MessageBoxButtons.OK, false, null, state);
        }

        public static void Show(Control owner, MessageBoxEventHandler handler, string text, string caption,
            MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            Show(owner, handler, text, caption, icon, buttons, false, null, null);
        }

        public static void Show(Control owner, MessageBoxEventHandler handler, string text, string caption,
            MessageBoxIcon icon, MessageBoxButtons buttons, object state)
        {
            Show(owner, handler, text, caption, icon, buttons, false, null, state);
        }

        /// <summary>A box with a check box labelled checkMarkText, ticked or not from the start.</summary>
        public static void Show(Control owner, MessageBoxEventHandler handler, string text, string caption,
            MessageBoxIcon icon, MessageBoxButtons buttons, bool checkMark, string checkMarkText, object state)
        {
            Func<string, DialogResult> auto = AutoAnswer;
            if (auto != null)
            {
                DialogResult answer = auto(text);
                if (handler != null)
                    handler(owner, new MessageBoxEventArgs(answer, false, state));
                return;
            }
            new MessageBoxForm(owner, handler, text, caption, icon, buttons, checkMark, checkMarkText, state).ShowOver(owner);
        }

        private sealed class MessageBoxForm : Form
        {
            private readonly Control _owner;
            private readonly MessageBoxEventHandler _handler;
            private readonly object _state;
            private readonly System.Windows.Forms.CheckBox _check;

            public MessageBoxForm(Control owner, MessageBoxEventHandler handler, string text, string caption,
                MessageBoxIcon icon, MessageBoxButtons buttons, bool checkMark, string checkMarkText, object state)
            {
                _owner = owner;
                _handler = handler;
                _state = state;
                Text = caption ?? string.Empty;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                ControlBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ClientSize = new Size(480, 240);
                BackColor = Color.White;

                string iconName = IconFile(icon);
                int textLeft = 12;
                if (iconName != null)
                {
                    Controls.Add(new System.Windows.Forms.PictureBox
                    {
                        Image = new Resources.TpsResourceManager().GetImage(iconName),
                        Bounds = new Rectangle(12, 12, 32, 32),
                        SizeMode = PictureBoxSizeMode.StretchImage
                    });
                    textLeft = 56;
                }
                Controls.Add(new Label
                {
                    Text = text ?? string.Empty,
                    Font = TpsFont.Font11,
                    Bounds = new Rectangle(textLeft, 12, ClientSize.Width - textLeft - 12, 140)
                });
                if (checkMarkText != null)
                {
                    _check = new System.Windows.Forms.CheckBox
                    {
                        Text = checkMarkText,
                        Checked = checkMark,
                        Font = TpsFont.Font10,
                        Bounds = new Rectangle(textLeft, 156, ClientSize.Width - textLeft - 12, 24)
                    };
                    Controls.Add(_check);
                }

                DialogResult[] answers = Answers(buttons);
                int x = ClientSize.Width - 12 - answers.Length * 108;
                foreach (DialogResult answer in answers)
                {
                    System.Windows.Forms.Button button = new System.Windows.Forms.Button
                    {
                        Text = answer.ToString(),
                        Font = TpsFont.Font10b,
                        Bounds = new Rectangle(x, ClientSize.Height - 52, 100, 40)
                    };
                    DialogResult result = answer;
                    button.Click += delegate { Answer(result); };
                    Controls.Add(button);
                    x += 108;
                }
            }

            public void ShowOver(Control owner)
            {
                Form ownerForm = owner != null ? owner.FindForm() : null;
                if (ownerForm == null && Application.OpenForms.Count > 0)
                    ownerForm = Application.OpenForms[0];
                Rectangle area = ownerForm != null ? ownerForm.Bounds : Screen.PrimaryScreen.WorkingArea;
                Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
                if (ownerForm != null)
                    Show(ownerForm);
                else
                    Show();
            }

            private void Answer(DialogResult result)
            {
                bool checkMark = _check != null && _check.Checked;
                Close();
                Dispose();
                if (_handler != null)
                    _handler(_owner, new MessageBoxEventArgs(result, checkMark, _state));
            }

            private static string IconFile(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return "tpu-error32.png";
                    case MessageBoxIcon.Warning: return "tpu-waringSign32.png";
                    case MessageBoxIcon.Information: return "tpu-information32.png";
                    case MessageBoxIcon.Question: return "tpu-information32.png";
                    default: return null;
                }
            }

            private static DialogResult[] Answers(MessageBoxButtons buttons)
            {
                switch (buttons)
                {
                    case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                    case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                    case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                    case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    default: return new[] { DialogResult.OK };
                }
            }
        }
    }

    /// <summary>A view with OK and Cancel in its menu, ending with DialogResult set and Closed raised.</summary>
    public abstract class TpsDialogForm : TpsForm
    {
        protected TpsDialogForm()
        {
            MenuItem ok = new MenuItem("OK");
            ok.Click += delegate { Finish(DialogResult.OK); };
            MenuItem cancel = new MenuItem("Cancel") { DockToRight = true };
            cancel.Click += delegate { Finish(DialogResult.Cancel); };
            MainMenu.MenuItems.Add(ok);
            MainMenu.MenuItems.Add(cancel);
        }

        public DialogResult DialogResult { get; set; }
        public BorderStyle ControlBorderStyle { get; set; }
        public bool FormAppearance { get; set; }
        public Image Icon { get; set; }
        public Color SelectionColor { get; set; }

        /// <summary>Called on OK and Cancel; closes with that result.</summary>
        protected virtual void Finish(DialogResult result)
        {
            DialogResult = result;
            CloseMe();
        }
    }

    /// <summary>The pendant's text entry pad: edits SelectedText.</summary>
    public class AlphaPad : TpsDialogForm
    {
        /// <summary>
        /// When set, the pad is not shown: this gets the current text and returns the entered
        /// one, or null for Cancel; then Closed is raised at once.
        /// </summary>
        public static Func<string, string> AutoEnter;

        private readonly System.Windows.Forms.TextBox _text;

        public AlphaPad()
        {
            Text = "Enter text";
            _text = new System.Windows.Forms.TextBox { Bounds = new Rectangle(10, TitleHeight + 20, 620, 30), Font = TpsFont.Font12b };
            Controls.Add(_text);
        }

        public string SelectedText { get; set; } = string.Empty;
        public bool EnableStringSelectorMenuItem { get; set; }

        public override void ShowMe(Control owner)
        {
            Func<string, string> auto = AutoEnter;
            if (auto != null)
            {
                string entered = auto(SelectedText);
                if (entered != null)
                    SelectedText = entered;
                DialogResult = entered != null ? DialogResult.OK : DialogResult.Cancel;
                CloseMe();
                return;
            }
            _text.Text = SelectedText;
            base.ShowMe(owner);
            _text.Focus();
        }

        protected override void Finish(DialogResult result)
        {
            if (result == DialogResult.OK)
                SelectedText = _text.Text;
            base.Finish(result);
        }
    }

    /// <summary>The pendant's save dialog: a file name in InitialDirectory; FileName is the full path chosen.</summary>
    public class GTPUSaveFileDialog : TpsDialogForm
    {
        /// <summary>
        /// When set, the dialog is not shown: this gets the proposed full path and returns the
        /// chosen one, or null for Cancel; then Closed is raised at once.
        /// </summary>
        public static Func<string, string> AutoFileName;

        private readonly Label _directory;
        private readonly System.Windows.Forms.TextBox _name;

        public GTPUSaveFileDialog()
        {
            _directory = new Label { Bounds = new Rectangle(10, TitleHeight + 10, 620, 24), Font = TpsFont.Font10 };
            _name = new System.Windows.Forms.TextBox { Bounds = new Rectangle(10, TitleHeight + 40, 620, 30), Font = TpsFont.Font12b };
            Controls.Add(_directory);
            Controls.Add(_name);
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string InitialDirectory { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string DefaultExt { get; set; } = string.Empty;
        public bool AddExtension { get; set; }
        public string Filter { get; set; }
        public int FilterIndex { get; set; }
        public bool OverwritePrompt { get; set; }
        public bool ShowHiddenDevices { get; set; }

        public override void ShowMe(Control owner)
        {
            Func<string, string> auto = AutoFileName;
            if (auto != null)
            {
                string chosen = auto(FullPath(FileName));
                if (chosen != null)
                    FileName = FullPath(chosen);
                DialogResult = chosen != null ? DialogResult.OK : DialogResult.Cancel;
                CloseMe();
                return;
            }
            _directory.Text = InitialDirectory;
            _name.Text = Path.GetFileName(FileName ?? string.Empty);
            base.ShowMe(owner);
            _name.Focus();
        }

        protected override void Finish(DialogResult result)
        {
            if (result != DialogResult.OK)
            {
                base.Finish(result);
                return;
            }
            if (_name.Text.Trim().Length == 0)
                return;
            string path = FullPath(_name.Text.Trim());
            if (OverwritePrompt && File.Exists(path))
            {
                GTPUMessageBox.Show(this, (sender, e) =>
                {
                    if (e.DialogResult == DialogResult.Yes)
                    {
                        FileName = path;
                        base.Finish(DialogResult.OK);
                    }
                }, path + " exists. Replace it?", Title, MessageBoxIcon.Question, MessageBoxButtons.YesNo);
                return;
            }
            FileName = path;
            base.Finish(DialogResult.OK);
        }

        /// <summary>name in InitialDirectory (a rooted name stays), with DefaultExt added where asked and missing.</summary>
        private string FullPath(string name)
        {
            string path = Path.Combine(InitialDirectory ?? string.Empty, name ?? string.Empty);
            if (AddExtension && !string.IsNullOrEmpty(DefaultExt) && !Path.HasExtension(path))
                path += "." + DefaultExt.TrimStart('.');
            return path;
        }
    }
}
