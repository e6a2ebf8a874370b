// Stand-in for the DevExpress WinForms editors (no registry here serves them): only the types and
// members that MenuForm calls, built on plain Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.LookAndFeel
{
    /// <summary>Accepted and ignored: the stand-in draws plain Windows Forms controls.</summary>
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; private set; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; private set; }
        public string Description { get; private set; }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class SimpleButton : Button
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An editor's Properties object.</summary>
    public class EditProperties : ISupportInitialize
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new TextEditProperties(this); }
        public TextEditProperties Properties { get; private set; }
    }

    public class TextEditProperties : EditProperties
    {
        readonly TextBox owner;
        public TextEditProperties(TextBox owner) { this.owner = owner; }
        public char PasswordChar { get { return owner.PasswordChar; } set { owner.PasswordChar = value; } }
    }

    public class ComboBoxProperties : EditProperties
    {
        readonly ComboBox owner;
        public ComboBoxProperties(ComboBox owner) { this.owner = owner; }
        /// <summary>
        /// In this stub Buttons is only a list, so an added EditorButton draws nothing. In
        /// DevExpress each button in this collection is shown on the editor.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public ComboBox.ObjectCollection Items { get { return owner.Items; } }
        public bool Sorted { get { return owner.Sorted; } set { owner.Sorted = value; } }
    }

    /// <summary>An editable drop-down: a value is picked from Properties.Items or typed; EditValue is null until then.</summary>
    public class ComboBoxEdit : ComboBox
    {
        object editValue;

        public ComboBoxEdit() { Properties = new ComboBoxProperties(this); }
        public ComboBoxProperties Properties { get; private set; }
        public object EditValue { get { return editValue; } set { Text = Convert.ToString(value); editValue = value; } }

        protected override void OnTextChanged(EventArgs e)
        {
            editValue = Text;
            base.OnTextChanged(e);
        }
    }

    /// <summary>
    /// A drop-down whose items are checked and unchecked by picking them; its Text is the checked
    /// items joined by ",".
    /// </summary>
    public class CheckedComboBoxEdit : ComboBoxEdit
    {
        string beforePick = "";

        public CheckedComboBoxEdit() { DrawMode = DrawMode.OwnerDrawFixed; }

        List<string> Checked(string text)
        {
            return new List<string>(text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        protected override void OnDropDown(EventArgs e)
        {
            beforePick = Text;
            base.OnDropDown(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            List<string> items = Checked(beforePick);
            string item = Convert.ToString(SelectedItem);
            if (!items.Remove(item)) items.Add(item);
            beforePick = string.Join(",", items);
            BeginInvoke((MethodInvoker)delegate { SelectedIndex = -1; Text = beforePick; });
            base.OnSelectionChangeCommitted(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0) return;
            string item = Convert.ToString(Items[e.Index]);
            string mark = Checked(DroppedDown ? beforePick : Text).Contains(item) ? "[x] " : "[ ] ";
            TextRenderer.DrawText(e.Graphics, mark + item, Font, e.Bounds, e.ForeColor, TextFormatFlags.Left);
        }
    }

    public class RadioGroupProperties : EditProperties
    {
        readonly RadioGroup owner;
        public RadioGroupProperties(RadioGroup owner) { this.owner = owner; }
        public List<RadioGroupItem> Items { get; } = new List<RadioGroupItem>();
        /// <summary>
        /// In this stub the radio buttons are built only when EndInit runs, with widths taken from
        /// Width at that moment. Items added or a resize afterwards are not shown, whereas a
        /// DevExpress RadioGroup follows its Items and its size as they change.
        /// </summary>
        public override void EndInit() { owner.ShowItems(); }
    }

    /// <summary>A radio button for each item; nothing is chosen (-1) until SelectedIndex is set or a button is picked.</summary>
    public class RadioGroup : Panel
    {
        int selectedIndex = -1;

        public RadioGroup() { Properties = new RadioGroupProperties(this); }
        public RadioGroupProperties Properties { get; private set; }
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        internal void ShowItems()
        {
            Controls.Clear();
            int width = Width / Math.Max(1, Properties.Items.Count);
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                RadioButton button = new RadioButton
                {
                    Text = Properties.Items[i].Description,
                    Bounds = new Rectangle(i * width, 0, width, Height),
                    AutoCheck = false,
                };
                button.Click += delegate { SelectedIndex = index; };
                Controls.Add(button);
            }
        }
    }
}
