/*
 * A composite control holding three side-by-side text boxes for one setpoint row. Each box has a
 * flag raised by its TextChanged event, and an overall flag is raised with any of them. The owning
 * form fills the boxes, calls ClearChanged to forget those programmatic edits, then reads the
 * per-box flags to choose which values to write back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProfiMonitor {
  /// <summary>
  /// One setpoint line (setpoint, hysteresis and action) of the setpoint edit form.
  /// </summary>
  public class EditFormSetpointItem : System.Windows.Forms.Control {

    public System.Windows.Forms.TextBox tbAction;
    public System.Windows.Forms.TextBox tbHyst;
    public System.Windows.Forms.TextBox tbSet;

    private bool _tbActionChanged;
    private bool _tbHystChanged;
    private bool _tbSetChanged;
    private bool _Changed;

    public void InitializeComponent() 
    {
      this.tbSet = new System.Windows.Forms.TextBox();
      this.tbHyst = new System.Windows.Forms.TextBox();
      this.tbAction = new System.Windows.Forms.TextBox();
      // 
      // tbSet
      // 
      this.tbSet.Location = new System.Drawing.Point(0, 2);
      this.tbSet.Name = "tbSet";
      this.tbSet.Size = new System.Drawing.Size(68, 20);
      this.tbSet.TabIndex = 0;
      this.tbSet.TextChanged += new System.EventHandler(this.tbSet_TextChanged);
      // 
      // tbHyst
      // 
      this.tbHyst.Location = new System.Drawing.Point(74, 2);
      this.tbHyst.Name = "tbHyst";
      this.tbHyst.Size = new System.Drawing.Size(68, 20);
      this.tbHyst.TabIndex = 1;
      this.tbHyst.TextChanged += new System.EventHandler(this.tbHyst_TextChanged);
      // 
      // tbAction
      // 
      this.tbAction.Location = new System.Drawing.Point(148, 2);
      this.tbAction.Name = "tbAction";
      this.tbAction.Size = new System.Drawing.Size(68, 20);
      this.tbAction.TabIndex = 2;
      this.tbAction.TextChanged += new System.EventHandler(this.tbAction_TextChanged);
      // 
      // EditFormSetpointItem
      // 
      this.Controls.Add(this.tbAction);
      this.Controls.Add(this.tbHyst);
      this.Controls.Add(this.tbSet);
      this.Size = new System.Drawing.Size(216, 23);
    }

    public bool tbActionChanged {
      get {
        return _tbActionChanged;
      }
    }

    public bool tbHystChanged {
      get {
        return _tbHystChanged;
      }
    }
    
    public bool tbSetChanged {
      get {
        return _tbSetChanged;
      }
    }
    
    /// <summary>
    /// True exactly when at least one of the three per-box flags is set, since every handler raises
    /// it alongside its own flag.
    /// </summary>
    public bool Changed {
      get {
        return _Changed;
      }
    }

    public void ClearChanged() {
      _tbActionChanged = false;
      _tbHystChanged = false;
      _tbSetChanged = false;
      _Changed = false;
    }
    
    /// <summary>
    /// InitializeComponent runs first so the text boxes and their TextChanged handlers exist before
    /// the flags are reset.
    /// </summary>
    public EditFormSetpointItem() {
      InitializeComponent();
      _tbActionChanged =false;
      _tbHystChanged = false;
      _tbSetChanged = false;
      _Changed = false;
    }

    /// <summary>
    /// Also fires on programmatic Text assignment, not only typing, so values filled in by the
    /// owner raise the flags until ClearChanged runs.
    /// </summary>
    private void tbAction_TextChanged(object sender, System.EventArgs e) {
      _tbActionChanged = true;
      _Changed = true;
    }

    private void tbHyst_TextChanged(object sender, System.EventArgs e) {
      _tbHystChanged = true;
      _Changed = true;
    }

    private void tbSet_TextChanged(object sender, System.EventArgs e) {
      _tbSetChanged = true;
      _Changed = true;
    }
  }
}
