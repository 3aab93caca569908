/*
 * One parameter row with a name label, a right-aligned value box and a Set button. The Set button
 * is enabled by any text change and disabled again when Value is assigned or Set is pressed. So it
 * stays active only after a user edit. Pressing Set raises Click with this row's XML config
 * element.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ProfiMonitor
{
	/// <summary>
	/// 파라미터 항목
	/// </summary>
	public class ParameterItem : Control
	{
		private bool valueEnabled;
		/// <summary>
		/// Null when the row is built with the parameterless constructor.
		/// </summary>
		System.Xml.XmlNode config;

		#region 이벤트
		public class ParameterEventArgs : EventArgs
		{
			System.Xml.XmlNode config;
			public System.Xml.XmlNode Config { get { return this.config; } }
			public ParameterEventArgs(System.Xml.XmlNode Config)
			{
				this.config = Config;
			}
		}

		public delegate void ParameterEventHandler(ParameterItem sender, ParameterEventArgs e);
		/// <summary>
		/// Declares its own Click, which hides Control.Click and uses the parameter handler
		/// signature.
		/// </summary>
		public event ParameterEventHandler Click;
		#endregion

		#region 읽기 전용 속성
		/// <summary>
		/// 파라미터 제어 기본값
		/// </summary>
		public System.Xml.XmlNode Config
		{
			get { return this.config; }
		}
		#endregion

		/// <summary>
		/// Text Box를 통한 파라미터 값 변경
		/// </summary>
		public string Value
		{
			get { return this.textBox1.Text; }
			set
			{
				this.textBox1.Text = value;
				// Must follow the assignment, because setting the text fires TextChanged, which
				// re-enables the button.
				this.btSet.Enabled = false;
			}
		}

		/// <summary>
		/// 텍스트 박스 사용가능 표시.
		/// true면 박스색깔 바꾸고 edit 가능하게함.
		/// false면 edit 불가능하게 하고 색깔 원상태로.
		/// </summary>
		public bool ValueEnabled
		{
			get { return valueEnabled; }
			set
			{
				valueEnabled = value;
				// Changes only the box's back color. Editing stays allowed either way.
				if (value) this.textBox1.BackColor = System.Drawing.Color.White;
				else this.textBox1.BackColor = System.Drawing.Color.LightGray;
			}
		}

		#region 이벤트 핸들러 설정

		public void btSet_Click(object sender, EventArgs e)
		{
			// Disabled after raising Click, and enabled again by the next text change.
			if (this.Click != null) Click(this, new ParameterEventArgs(this.config));
			this.btSet.Enabled = false;
		}
		#endregion

		/// <summary>
		/// 파라미터 항목 객체 초기화 
		/// </summary>
		public ParameterItem()
		{
			InitializeComponent();
		}

		public ParameterItem(System.Xml.XmlNode configuration)
		{
			this.config = configuration;
			InitializeComponent();

			// An element with no Name child throws here. The error is swallowed and the label
			// stays empty.
			try
			{
				this.label1.Text = this.config["Name"].InnerText;
			}
			catch { }
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			this.btSet.Enabled = true;
		}

		/// <summary>
		/// Gives label and value joined by a dash, for example "Gain-12".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(this.label1.Text);
			sb.Append('-');
			sb.Append(this.textBox1.Text);
			return sb.ToString();
		}

		#region  컨트롤 초기화
		/// <summary>
		/// 컨트롤 초기화
		/// </summary>
		public void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.btSet = new System.Windows.Forms.Button();
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(1, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 2;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(140, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(109, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// btSet
			// 
			this.btSet.Location = new System.Drawing.Point(249, 0);
			this.btSet.Name = "btSet";
			this.btSet.Size = new System.Drawing.Size(55, 20);
			this.btSet.TabIndex = 0;
			this.btSet.Text = "Set";
			this.btSet.UseVisualStyleBackColor = true;
			this.btSet.Click += new EventHandler(this.btSet_Click);
			this.btSet.Enabled = false;//ONLY for GB, because Counters are not settable
			// 
			// Item
			// 
			this.Controls.Add(this.btSet);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Location = new System.Drawing.Point(6, 35);
			this.Size = new System.Drawing.Size(304, 20);
		}
		#endregion

		#region 컨트롤 변수

		private System.Windows.Forms.Button btSet;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;

		#endregion

	}
}
