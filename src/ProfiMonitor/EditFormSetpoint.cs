/*
 * Modal dialog that shows and edits four setpoint rows, each with a setpoint, hysteresis and
 * action value held by a ProfiBusMonitor. ShowDialog reads every value through GetValue into the
 * EditFormSetpointItem rows, clears their change flags, and then shows the form. On OK, only the
 * rows the user changed are parsed and sent back through SetValue, at write offsets that differ
 * from the read ones. The return value comes from the result field set by the button handlers, not
 * from the base dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ProfiMonitor {
  /// <summary>
  /// Edit form for the four setpoints (setpoint, hysteresis and action).
  /// </summary>
  public class EditFormSetpoint : System.Windows.Forms.Form {
    
    private System.ComponentModel.IContainer components;    // Required designer variable.

    private System.Windows.Forms.Button bt0;                // Labels for controls mapped to this form
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Button bt1;
    private System.Windows.Forms.Button bt2;
    private System.Windows.Forms.Button bt3;
    private System.Windows.Forms.Button btSetpoint;
    private System.Windows.Forms.Button btHyst;
    private System.Windows.Forms.Button btAction;
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    private EditFormSetpointItem editFormSetpointItem0; // Additional controls on form
    private EditFormSetpointItem editFormSetpointItem1;
    private EditFormSetpointItem editFormSetpointItem2;
    private EditFormSetpointItem editFormSetpointItem3;
    
    /// <summary>
    /// Returned by ShowDialog. The data-linked constructor starts it at Abort, so any close that
    /// bypasses the OK and Cancel handlers reports Abort.
    /// </summary>
    private System.Windows.Forms.DialogResult result; // the result code from the form

    /// <summary>
    /// Assigned only by the constructor that takes a ProfiBusMonitor; ShowDialog and the OK handler
    /// both call through it.
    /// </summary>
    private ProfiBusMonitor profibus;                 // the profibus object to access the ProfiBus data

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        // components owns the tooltip; the child controls are disposed by the base Form.
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.bt0 = new System.Windows.Forms.Button();
      this.bt1 = new System.Windows.Forms.Button();
      this.bt2 = new System.Windows.Forms.Button();
      this.bt3 = new System.Windows.Forms.Button();
      this.btSetpoint = new System.Windows.Forms.Button();
      this.btHyst = new System.Windows.Forms.Button();
      this.btAction = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.btOK = new System.Windows.Forms.Button();
      this.btCancel = new System.Windows.Forms.Button();
      this.editFormSetpointItem0 = new EditFormSetpointItem();
      this.editFormSetpointItem1 = new EditFormSetpointItem();
      this.editFormSetpointItem2 = new EditFormSetpointItem();
      this.editFormSetpointItem3 = new EditFormSetpointItem();
      this.SuspendLayout();
      // 
      // bt0
      // 
      this.bt0.Location = new System.Drawing.Point(1, 24);
      this.bt0.Name = "bt0";
      this.bt0.Size = new System.Drawing.Size(32, 23);
      this.bt0.TabIndex = 1;
      this.bt0.Text = "0";
      this.toolTip1.SetToolTip(this.bt0, "Re-Read Setpoint 0");
      this.bt0.UseVisualStyleBackColor = true;
      // 
      // bt1
      // 
      this.bt1.Location = new System.Drawing.Point(1, 47);
      this.bt1.Name = "bt1";
      this.bt1.Size = new System.Drawing.Size(32, 23);
      this.bt1.TabIndex = 2;
      this.bt1.Text = "1";
      this.toolTip1.SetToolTip(this.bt1, "Re-Read Setpoint 1");
      this.bt1.UseVisualStyleBackColor = true;
      // 
      // bt2
      // 
      this.bt2.Location = new System.Drawing.Point(1, 70);
      this.bt2.Name = "bt2";
      this.bt2.Size = new System.Drawing.Size(32, 23);
      this.bt2.TabIndex = 3;
      this.bt2.Text = "2";
      this.toolTip1.SetToolTip(this.bt2, "Re-Read Setpoint 2");
      this.bt2.UseVisualStyleBackColor = true;
      // 
      // bt3
      // 
      this.bt3.Location = new System.Drawing.Point(1, 93);
      this.bt3.Name = "bt3";
      this.bt3.Size = new System.Drawing.Size(32, 23);
      this.bt3.TabIndex = 4;
      this.bt3.Text = "3";
      this.toolTip1.SetToolTip(this.bt3, "Re-Read Setpoint 3");
      this.bt3.UseVisualStyleBackColor = true;
      // 
      // btSetpoint
      // 
      this.btSetpoint.Location = new System.Drawing.Point(39, 1);
      this.btSetpoint.Name = "btSetpoint";
      this.btSetpoint.Size = new System.Drawing.Size(68, 23);
      this.btSetpoint.TabIndex = 17;
      this.btSetpoint.Text = "SetPoint";
      this.toolTip1.SetToolTip(this.btSetpoint, "The Setpoint value in increments");
      this.btSetpoint.UseVisualStyleBackColor = true;
      // 
      // btHyst
      // 
      this.btHyst.Location = new System.Drawing.Point(113, 1);
      this.btHyst.Name = "btHyst";
      this.btHyst.Size = new System.Drawing.Size(68, 23);
      this.btHyst.TabIndex = 18;
      this.btHyst.Text = "Hyst.";
      this.toolTip1.SetToolTip(this.btHyst, "The Hysteresis (negative reverses output)");
      this.btHyst.UseVisualStyleBackColor = true;
      // 
      // btAction
      // 
      this.btAction.Location = new System.Drawing.Point(187, 1);
      this.btAction.Name = "btAction";
      this.btAction.Size = new System.Drawing.Size(68, 23);
      this.btAction.TabIndex = 19;
      this.btAction.Text = "Action";
      this.toolTip1.SetToolTip(this.btAction, "The Setpoint Source: 0=Gross, 1=Net");
      this.btAction.UseVisualStyleBackColor = true;
      // 
      // btOK
      // 
      this.btOK.Location = new System.Drawing.Point(180, 126);
      this.btOK.Name = "btOK";
      this.btOK.Size = new System.Drawing.Size(75, 23);
      this.btOK.TabIndex = 0;
      this.btOK.Text = "OK";
      this.toolTip1.SetToolTip(this.btOK, "Save All and close");
      this.btOK.UseVisualStyleBackColor = true;
      this.btOK.Click += new System.EventHandler(this.btOK_Click);
      // 
      // btCancel
      // 
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel.Location = new System.Drawing.Point(12, 126);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new System.Drawing.Size(75, 23);
      this.btCancel.TabIndex = 21;
      this.btCancel.Text = "Cancel";
      this.toolTip1.SetToolTip(this.btCancel, "Close without saving changes");
      this.btCancel.UseVisualStyleBackColor = true;
      this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
      // 
      // editFormSetpointItem0
      // 
      this.editFormSetpointItem0.Location = new System.Drawing.Point(39, 24);
      this.editFormSetpointItem0.Name = "editFormSetpointItem0";
      this.editFormSetpointItem0.Size = new System.Drawing.Size(216, 23);
      this.editFormSetpointItem0.TabIndex = 22;
      this.editFormSetpointItem0.Text = "0";
      // 
      // editFormSetpointItem1
      // 
      this.editFormSetpointItem1.Location = new System.Drawing.Point(39, 47);
      this.editFormSetpointItem1.Name = "editFormSetpointItem1";
      this.editFormSetpointItem1.Size = new System.Drawing.Size(216, 23);
      this.editFormSetpointItem1.TabIndex = 23;
      this.editFormSetpointItem1.Text = "editFormSetpointItem1";
      // 
      // editFormSetpointItem2
      // 
      this.editFormSetpointItem2.Location = new System.Drawing.Point(39, 70);
      this.editFormSetpointItem2.Name = "editFormSetpointItem2";
      this.editFormSetpointItem2.Size = new System.Drawing.Size(216, 23);
      this.editFormSetpointItem2.TabIndex = 24;
      this.editFormSetpointItem2.Text = "editFormSetpointItem2";
      // 
      // editFormSetpointItem3
      // 
      this.editFormSetpointItem3.Location = new System.Drawing.Point(39, 93);
      this.editFormSetpointItem3.Name = "editFormSetpointItem3";
      this.editFormSetpointItem3.Size = new System.Drawing.Size(216, 23);
      this.editFormSetpointItem3.TabIndex = 25;
      this.editFormSetpointItem3.Text = "editFormSetpointItem3";
      // 
      // EditFormSetpoint
      // 
      this.AcceptButton = this.btOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btCancel;
      this.ClientSize = new System.Drawing.Size(267, 161);
      this.ControlBox = false;
      this.Controls.Add(this.editFormSetpointItem3);
      this.Controls.Add(this.editFormSetpointItem2);
      this.Controls.Add(this.editFormSetpointItem1);
      this.Controls.Add(this.editFormSetpointItem0);
      this.Controls.Add(this.btCancel);
      this.Controls.Add(this.btOK);
      this.Controls.Add(this.btAction);
      this.Controls.Add(this.btHyst);
      this.Controls.Add(this.btSetpoint);
      this.Controls.Add(this.bt3);
      this.Controls.Add(this.bt2);
      this.Controls.Add(this.bt1);
      this.Controls.Add(this.bt0);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "EditFormSetpoint";
      this.Text = "Setpoint Settings";
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Create this edit form without a data link
    /// </summary>
    public EditFormSetpoint()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Create this edit form
    /// </summary>
    /// <param name="Profibus">The profibus object to provide the data link</param>
    public EditFormSetpoint( ProfiBusMonitor Profibus )
    {
      profibus = Profibus;
      result = DialogResult.Abort;
      InitializeComponent();
    }
    
    /// <summary>
    /// display the modal edit form
    /// </summary>
    /// <returns></returns>
    public new DialogResult ShowDialog() {
      
      // use the profibus object to access the current variable data, and then 
      // display this data in the edit controls
      ProfiBusMonitor.ValueData d;
      
      EditFormSetpointItem ei; // temp pointer to the setpoint line on the form
      
      // Indices 0 to 3 select the four row controls and are added to fixed subparm offsets. For
      // example, row 2 reads its setpoint from 50, its hysteresis from 34 and its action from 18.
      for ( int i=0; i<4; i++) {
        // Set the pointer to the edit line for the current setpoint
        switch( i ) {
          case 0 : ei = editFormSetpointItem0; break;
          case 1 : ei = editFormSetpointItem1; break;
          case 2 : ei = editFormSetpointItem2; break;
          case 3 : ei = editFormSetpointItem3; break;
          // Unreachable while the loop stops at 3.
          default: ei = editFormSetpointItem0; break;  // effectively an error condition
        }
        
        // now get the variables and display them in the associated controls
        
        // set point
        d = profibus.GetValue( (int)ProfiBusMonitor.IndexType.subparm, i+48 );

        // Both ok and warning count as a readable value. Any other result shows a dash, which is
        // only written back if the box is later edited, and then fails int.Parse and is skipped.
        if( d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.ok) ||
          d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.warning) ) {
            ei.tbSet.Text = d.IValue.ToString();
        } else {
          ei.tbSet.Text = "-";
        }
        
        // hysteresis  
        d = profibus.GetValue( (int)ProfiBusMonitor.IndexType.subparm, i+32 );
        
        if( d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.ok) ||
          d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.warning) ) {
            ei.tbHyst.Text = d.IValue.ToString();
          } else {
            ei.tbHyst.Text = "-";
          }

        // action
        d = profibus.GetValue( (int)ProfiBusMonitor.IndexType.subparm, i+16 );
        
        if( d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.ok) ||
          d.Result == ((int)ProfiBusMonitor.ValueData.ResultType.warning) ) {
            ei.tbAction.Text = d.IValue.ToString();
          } else {
            ei.tbAction.Text = "-";
          }

        // clear the changed flags so that the initial PB read of the data 
        // isn't counted as a change by the user
        ei.ClearChanged();
      }
      // now display the modal form
      base.ShowDialog();
      // The base dialog's own result is discarded. Escape triggers the Cancel button, so it also
      // yields Cancel here.
      return result;
    }
    
    // update the internal data with the changed variables 
    private void UpdateSetpointData( EditFormSetpointItem ei, int i ) {
      // Writes use other offsets than reads: action goes to i+64, hysteresis to i+80 and setpoint
      // to i+96, so row 1 writes 65, 81 and 97.
      if( ei.tbActionChanged) {
          // A failed parse (empty text, a dash, non-digits or a value outside int range) or a
          // failing SetValue is swallowed. That field is then left unwritten while the remaining
          // fields still go out.
          try {
            profibus.SetValue( (int)ProfiBusMonitor.IndexType.subparm, 
              i+64, int.Parse( ei.tbAction.Text ));
          } catch {}
      }
      if( ei.tbHystChanged) {
        try {
          profibus.SetValue( (int)ProfiBusMonitor.IndexType.subparm, 
            i+80, int.Parse( ei.tbHyst.Text ));
        } catch {}
      }
      if( ei.tbSetChanged) {
        try {
          profibus.SetValue( (int)ProfiBusMonitor.IndexType.subparm, 
            i+96, int.Parse( ei.tbSet.Text ));
        } catch {}
      }
    }

    private void btOK_Click(object sender, System.EventArgs e) {
      // Changed is raised together with any field flag, so it only skips rows the user did not
      // touch. Rows are written in order from 0 to 3.
      if( editFormSetpointItem0.Changed ) {
        UpdateSetpointData( editFormSetpointItem0, 0);
      }
      if( editFormSetpointItem1.Changed ) {
        UpdateSetpointData( editFormSetpointItem1, 1);
      }
      if( editFormSetpointItem2.Changed ) {
        UpdateSetpointData( editFormSetpointItem2, 2);
      }
      if( editFormSetpointItem3.Changed ) {
        UpdateSetpointData( editFormSetpointItem3, 3);
      }
      
      // Set after all writes, even when some of them were skipped by a swallowed exception.
      result = DialogResult.OK;
      Close();
    }

    private void btCancel_Click(object sender, System.EventArgs e) {
      // The button's DialogResult property already closes the dialog; this handler records Cancel
      // in the field that ShowDialog actually returns.
      result= DialogResult.Cancel;
      Close();
    }
  }
}
