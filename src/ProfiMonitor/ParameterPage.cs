using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace ProfiMonitor
{
	/// <summary>
	/// 파라미터 정보가 표시되는 "Parameter" 탭.
	/// </summary>
	public class ParameterPage : TabPage, IEnumerable<ParameterItem>
	{
		private List<ParameterItem> ParameterList;
		//Read 버튼 이벤트
		public event EventHandler RefreshClick;
		//Set 버튼 이벤트
		public event ParameterItem.ParameterEventHandler Click;

		public ParameterPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ...ParameterItem(System.Xml.XmlNode configuration):
		/// 기존 구성된 파라미터 리스트가 없으면 XML 구성 정보에 맞게 리스트를 만들고, 텍스트/밸류 패널을 표시한다.
		/// </summary>
		/// <throws>
		/// 파라미터 정보가 비정상적이거나 파일에 정의가 맞지 않으면 예외 발생
		/// </throws>      
		public void ConfigureParameterPage(System.Xml.XmlNode configuration)
		{
			ParameterItem item;
			int i = 1;

			// Runs only once; later calls keep the first list even if a different configuration is
			// passed.
			if (this.ParameterList == null)
			{
				this.ParameterList = new List<ParameterItem>();
				foreach (System.Xml.XmlNode node in configuration)
				{
					if (node.Name.Equals("Item"))
					{
						item = new ParameterItem(node);
						// Rows are 19 px apart starting at y = 32 for item 1, just below the
						// Refresh button, which ends at y = 29.
						item.Location = new System.Drawing.Point(5, (i * 19) + 13);
						item.Name = "Item" + i.ToString();
						item.Size = new System.Drawing.Size(304, 20);
						// TabIndex 0 is taken by Refresh, so items count from 1.
						item.TabIndex = i;
						item.Click += new ProfiMonitor.ParameterItem.ParameterEventHandler(item_Click);
						ParameterList.Add(item);
						i++;
					}
				}
				this.Controls.AddRange(this.ParameterList.ToArray());
			}
		}

		/// <summary>
		/// 파라미터를 다시 읽기 위해 "Read" 버튼을 누르면 등록된 이벤트 핸들러에게 알림.
		/// (처리는 이벤트 핸들러에서)
		/// </summary>  
		private void btRead_Click(object sender, EventArgs e)
		{
			if (this.RefreshClick != null) RefreshClick(this, e);
		}

		private void item_Click(ParameterItem sender, ParameterItem.ParameterEventArgs e)
		{
			if (this.Click != null) Click(sender, e);
		}

		#region IEnumerable<ParameterItem> 멤버

		/// <summary>
		/// ParameterList is null until ConfigureParameterPage runs, so enumerating earlier throws.
		/// </summary>
		public IEnumerator<ParameterItem> GetEnumerator()
		{
			return ParameterList.GetEnumerator();
		}

		#endregion

		#region IEnumerable 멤버

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ParameterList.GetEnumerator();
		}

		#endregion

		#region 컨트롤 초기화
		/// <summary>
		/// 파라미터 페이지에 들어갈 컨트롤 초기화
		/// </summary>
		public void InitializeComponent()
		{
			this.btRead = new System.Windows.Forms.Button();
			// 
			// btRead
			// 
			this.btRead.Location = new System.Drawing.Point(6, 6);
			this.btRead.Name = "btRead";
			this.btRead.Size = new System.Drawing.Size(75, 23);
			this.btRead.TabIndex = 0;
			this.btRead.Text = "Refresh";
			this.btRead.UseVisualStyleBackColor = true;
			this.btRead.Click += new System.EventHandler(this.btRead_Click);
			// 
			// tpParameter
			// 
			this.Controls.Add(this.btRead);
		}

		#endregion

		private System.Windows.Forms.Button btRead;
	}
}
