/*
 * Tab page with a grid of 16 cells in two rows of eight. Each cell is a panel holding a label and
 * two text boxes, one for net weight and one for a qualifier. Callers reach the cells through the
 * indexer and set their text properties.
 */
using System.Windows.Forms;

namespace ProfiMonitor
{
    public class LdmScanPanel : TabPage
    {
        private LdmScanPanelItem[] ldmScanPanelItems;

        public LdmScanPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The backing array has 64 slots, but only indexes 0 to 15 are filled. Indexes 16 to 63
        /// return null, and anything past 63 throws.
        /// </summary>
        public LdmScanPanelItem this[int index]
        {
            get { return this.ldmScanPanelItems[index]; }
        }

        public void InitializeComponent()
        {
            this.ldmScanPanelItems = new LdmScanPanelItem[64];
            for (int i = 0; i < 16; i++)
            {
                this.ldmScanPanelItems[i] = new LdmScanPanelItem();
                this.ldmScanPanelItems[i].Location = new System.Drawing.Point((i % 8) * 75 + 3, (i / 8) * 70 + 3);
                this.ldmScanPanelItems[i].Name = "ldmScanPanelItem" + i.ToString();
                this.ldmScanPanelItems[i].Size = new System.Drawing.Size(75, 70);
                this.ldmScanPanelItems[i].TabIndex = i;
                this.ldmScanPanelItems[i].Text = "LDM " + i.ToString("D2");
                this.Controls.Add(this.ldmScanPanelItems[i]);
            }
        }
    }

    /// <summary>
    /// ScanPanel 에 들어가는 단위 컨트롤러.
    /// 네트워크 웨이트, 품질 정보 표시
    /// </summary>
    public class LdmScanPanelItem : System.Windows.Forms.Panel
    {
        public LdmScanPanelItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the label inside the cell, not the panel's own Control.Text.
        /// </summary>
        public string Text
        {
            get { return this.lbLDM.Text; }
            set { this.lbLDM.Text = value; }
        }

        public string NetWeight
        {
            get { return this.tbNet.Text; }
            set { this.tbNet.Text = value; }
        }

        public string Qualifier
        {
            get { return this.tbQualifier.Text; }
            set { this.tbQualifier.Text = value; }
        }

        /// <summary>
        /// The stacked label and two boxes fit within the 75×70 cell.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbLDM = new System.Windows.Forms.Label();
            this.tbNet = new System.Windows.Forms.TextBox();
            this.tbQualifier = new System.Windows.Forms.TextBox();

            this.lbLDM.AutoSize = true;
            this.lbLDM.Location = new System.Drawing.Point(3, 3);
            this.lbLDM.Name = "lbLDM";
            this.lbLDM.Size = new System.Drawing.Size(39, 13);
            this.lbLDM.TabIndex = 1;
            this.lbLDM.Text = "LDM 0";
            // 
            // tbNet
            // 
            this.tbNet.Location = new System.Drawing.Point(2, 21);
            this.tbNet.Name = "tbNet";
            this.tbNet.Size = new System.Drawing.Size(71, 20);
            this.tbNet.TabIndex = 1;
            // 
            // tbQualifier
            // 
            this.tbQualifier.Location = new System.Drawing.Point(2, 43);
            this.tbQualifier.Name = "tbQualifier";
            this.tbQualifier.Size = new System.Drawing.Size(71, 20);
            this.tbQualifier.TabIndex = 1;
            // 
            // LDMScanPanelItem
            // 
            this.Controls.Add(this.tbQualifier);
            this.Controls.Add(this.tbNet);
            this.Controls.Add(this.lbLDM);
            this.Size = new System.Drawing.Size(75, 70);
        }

        private System.Windows.Forms.TextBox tbQualifier;
        private System.Windows.Forms.TextBox tbNet;
        private System.Windows.Forms.Label lbLDM;
    }
}
