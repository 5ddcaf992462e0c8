// Stand-in for the DevExpress controls, which no registry here serves: each type is the matching
// Windows Forms control with only the members the updater calls. Skins are not drawn; SkinName is only kept.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public class SkinSettings
    {
        public string SkinName { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        private readonly SkinSettings _lookAndFeel = new SkinSettings();

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        public SkinSettings LookAndFeel
        {
            get { return _lookAndFeel; }
        }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.LookAndFeel;

    public class XtraForm : Form
    {
        private readonly SkinSettings _lookAndFeel = new SkinSettings();

        public SkinSettings LookAndFeel
        {
            get { return _lookAndFeel; }
        }
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows the standard Windows Forms message box; DevExpress's XtraMessageBox draws its own
        /// skinned dialog instead.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        private readonly ProgressBarProperties _properties;

        public ProgressBarControl()
        {
            _properties = new ProgressBarProperties(this);
        }

        public ProgressBarProperties Properties
        {
            get { return _properties; }
        }

        public int Position
        {
            get { return Value; }
            set { Value = value; }
        }
    }

    public class ProgressBarProperties : ISupportInitialize
    {
        private readonly ProgressBar _bar;

        public ProgressBarProperties(ProgressBar bar)
        {
            _bar = bar;
        }

        public int Maximum
        {
            get { return _bar.Maximum; }
            set { _bar.Maximum = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
