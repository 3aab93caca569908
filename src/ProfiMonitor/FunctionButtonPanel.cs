/*
 * Shows a fixed 10×10 grid of 100 buttons, all disabled at first, and fills them from XML. Add
 * takes either one fbutton element or a functionbuttons container, whose fbutton children it adds
 * one by one. PbCmdParam parses each element, and its Id selects the button slot. Every button
 * click goes to the FunctionClicked event, with the button as sender. Handlers can read the
 * button's Tag to get the XML element.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ProfiMonitor
{
    /// <summary>
    /// 펑션버튼 컨트롤.
    /// </summary>
    public class FunctionButtonPanel : Control
    {
        public FunctionButtonPanel()
        {
            InitializeComponent();
        }

        public void Add(ToolTip toolTip1, XmlNode ButtonParams)
        {
            XmlNode refNode;

            // Element names are matched without regard to case.
            if (ButtonParams.Name.ToLower().Equals("fbutton"))
            {
                
                PbCmdParam prm = new PbCmdParam(ButtonParams);
                refNode = ButtonParams["ProfiBus"];
                // PbCmdParam gives -1 when there is no ID element, so such entries are skipped.
                // Ids must stay below 100, the array size.
                if (prm.Id >= 0)
                {
                    this.fbuttons[prm.Id].Text = prm.Name;
                    this.fbuttons[prm.Id].Tag = ButtonParams; //for QuickButton
                    if (refNode != null)
                    {
                        // A button becomes clickable only when its element has a ProfiBus child.
                        // The tooltip is set only in that case too.
                        this.fbuttons[prm.Id].Enabled = true;
                        refNode = ButtonParams["ToolTip"];
                        if (refNode != null)
                        {
                            toolTip1.SetToolTip(this.fbuttons[prm.Id], prm.ToolTip);
                        }
                    }
                }
                
            }
            else if (ButtonParams.Name.ToLower().Equals("functionbuttons"))
            {
                // Only direct fbutton children are added. Other elements are ignored.
                foreach (XmlNode node in ButtonParams)
                {
                    if (node.Name.ToLower().Equals("fbutton"))
                    {
                        Add(toolTip1, node);
                    }
                }
            }
        }

        public event EventHandler FunctionClicked;

        private void FunctionButtonPanel_Click(object sender, EventArgs e)
        {
            if (this.FunctionClicked != null) this.FunctionClicked(sender, e);
        }

        #region  컨트롤 초기화

        /// <summary>
        /// These start positions are only placeholders. The SizeChanged handler sets the real
        /// layout.
        /// </summary>
        public void InitializeComponent()
        {
            this.SizeChanged += new EventHandler(this.FunctionButtonPanel_SizeChanged);

            int i = 0;
            this.fbuttons = new System.Windows.Forms.Button[100];
            for (i = 0; i < 100; i++)
            {
                this.fbuttons[i] = new System.Windows.Forms.Button();
                this.fbuttons[i].Location = new System.Drawing.Point((i % 10) * 20 + 1, (i / 10) * 10 + 1);
                this.fbuttons[i].Name = "FButton" + i.ToString();
                this.fbuttons[i].Size = new System.Drawing.Size(75, 23);
                this.fbuttons[i].TabIndex = i;
                this.fbuttons[i].UseVisualStyleBackColor = true;
                this.fbuttons[i].Click += new System.EventHandler(this.FunctionButtonPanel_Click);
                this.fbuttons[i].Enabled = false;
                this.Controls.Add(this.fbuttons[i]);
            }
        }
        #endregion

        #region 이벤트 핸들러
        private void FunctionButtonPanel_SizeChanged(object sender, EventArgs e)
        {
            // Example: a 500-pixel width gives 50-pixel cells. Each button is then 49 pixels wide,
            // and column 3 starts at x = 151.
            int iCellWidth = this.Width / 10;
            int iCellHeight = this.Height / 10;

            for (int i = 0; i < 100; i++)
            {
                this.fbuttons[i].Location = new System.Drawing.Point((i % 10) * iCellWidth + 1, (i / 10) * iCellHeight + 1);
                this.fbuttons[i].Size = new System.Drawing.Size(iCellWidth - 1, iCellHeight - 1);
            }
        }
        #endregion

        #region 컨트롤 변수
        private System.Windows.Forms.Button[] fbuttons;
        #endregion
    }
}
