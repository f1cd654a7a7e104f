// Stand-in for ComponentOne's C1.Win.C1Command controls: an outbar of pages of command buttons.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public class C1Command : Component
    {
        bool m_blChecked;

        public event EventHandler Click;
        internal event EventHandler CheckedChanged;

        public string Text { get; set; }

        public bool Checked
        {
            get { return m_blChecked; }
            set
            {
                m_blChecked = value;
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        public void PerformClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }

    public class C1CommandMenu : C1Command
    {
    }

    public class C1CommandControl : C1Command
    {
    }

    public class C1CommandHolder : Component
    {
        public readonly List<C1Command> Commands = new List<C1Command>();
    }

    public class C1CommandLink : Component
    {
        public C1Command Command { get; set; }
    }

    /// <summary>
    /// A column of buttons, one a link; a button clicks its command and shows it checked.
    /// </summary>
    public class C1ToolBar : FlowLayoutPanel
    {
        public readonly Collection<C1CommandLink> CommandLinks;

        public C1ToolBar()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoSize = true;
            CommandLinks = new LinkCollection(this);
        }

        class LinkCollection : Collection<C1CommandLink>
        {
            readonly C1ToolBar m_Bar;

            public LinkCollection(C1ToolBar bar)
            {
                m_Bar = bar;
            }

            /// <summary>
            /// Only insertion is handled here, so removing or replacing a link leaves its button on
            /// the bar. The button also keeps the command's Text as it was when added, whereas the
            /// real C1ToolBar follows both changes.
            /// </summary>
            protected override void InsertItem(int index, C1CommandLink link)
            {
                base.InsertItem(index, link);
                C1Command cmd = link.Command;
                Button btn = new Button();
                btn.Text = cmd.Text;
                btn.Width = 150;
                btn.Click += delegate { cmd.PerformClick(); };
                cmd.CheckedChanged += delegate { btn.BackColor = cmd.Checked ? SystemColors.Highlight : SystemColors.Control; };
                m_Bar.Controls.Add(btn);
            }
        }
    }

    /// <summary>
    /// One page of the outbar, captioned with Text.
    /// </summary>
    public class C1OutPage : GroupBox
    {
        public C1OutPage()
        {
            AutoSize = true;
        }
    }

    /// <summary>
    /// The outbar: its pages stacked from the top.
    /// </summary>
    public class C1OutBar : FlowLayoutPanel
    {
        public C1OutBar()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }
    }
}
