using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Xml;

namespace ProfiMonitor
{
    /// <summary>
    /// Parameter description class
    /// </summary>
    public class PbCmdParam
    {
        private int _id;
        private string _name;
        private string _description;
        private ushort _select;
        /// <summary>
        /// Profibus read command number
        /// </summary>
        private byte _readCmd;
        /// <summary>
        /// Profibus read command parameter value
        /// </summary>
        private byte _readIndex;
        /// <summary>
        /// Profibus write command number
        /// </summary>
        private byte _writeCmd;
        /// <summary>
        /// Profibus write command parameter value
        /// </summary>
        private byte _writeIndex;
        private string _access;
        private int _dataPattern = 0;
        /// <summary>
        /// Identifier type for The Target Identifier of the Search system
        /// </summary>
        private string _type;
        /// <summary>
        /// Message store of parameter for mouse-over tooltip in the GUI
        /// </summary>
        private string _toolTip;
        /// <summary>
        /// Temporary variable to store original Parameter-Text 
        /// </summary>
        private String ParamText;

        /// <summary>
        /// Parameter ID
        /// </summary>
        public int Id
        {
            get { return this._id; }
        }
        /// <summary>
        /// Displayed text for the parameter in the GUI
        /// </summary>
        public string Name
        {
            get { return this._name; }
        }
        /// <summary>
        /// Parameter description
        /// The description will be displayed in a popup window when
        /// double-clicking the parameter display button in the GUI
        /// </summary>
        public string Description
        {
            get { return this._description; }
        }
        /// <summary>
        /// 0x8000:Select bit, set to 0, and read value before displaying
        /// 0x1000~0x0001: Select a bit or bits of the profibus returned value
        /// </summary>
        public ushort Select
        {
            get { return this._select; }
        }
        /// <summary>
        /// Profibus read command number
        /// </summary>
        public byte ReadCmd
        {
            get { return this._readCmd; }
        }
        /// <summary>
        /// Profibus read command parameter value
        /// </summary>
        public byte ReadIndex
        {
            get { return this._readIndex; }
        }
        /// <summary>
        /// Profibus write command number
        /// </summary>
        public byte WriteCmd
        {
            get { return this._writeCmd; }
        }
        /// <summary>
        /// Profibus write command parameter value
        /// </summary>
        public byte WriteIndex
        {
            get { return this._writeIndex; }
        }
        public string Access
        {
            get { return this._access; }
        }
        /// <summary>
        /// Data-Pattern related to Target-Protocol
        /// </summary>
        public int DataPattern
        {
            get { return this._dataPattern; }
        }
        /// <summary>
        /// Optional identifier type for The Target Identifier of the search system
        /// </summary>
        public string Type
        {
            get { return this._type; }
        }
        /// <summary>
        /// Popup message (tooltip) of the display button in GUI
        /// </summary>
        public string ToolTip
        {
            get { return this._toolTip; }
        }
        /// <summary>
        /// Parameter object initialization.
        /// To initialize new parameter from xml-node
        /// </summary>
        /// <param name="btParams">XML node which contains the parameter setup</param>
        public PbCmdParam(System.Xml.XmlNode btParams)
        {
            string[] SplittedCSV = new string[1];
            XmlNode tmpNode;

            Int32 tmpI32;
            StringBuilder sb;
            char chr;
            // A missing ID element gives -1, which FunctionButtonPanel.Add treats as "not placed";
            // a non-numeric ID throws from Int32.Parse.
            tmpNode = btParams["ID"];
            if (tmpNode == null) this._id = -1;
            else this._id = Int32.Parse(tmpNode.InnerText);
            // Name is required: without it the indexer returns null and reading InnerText throws.
            _name = btParams["Name"].InnerText;

            tmpNode = btParams["Description"];
            if (tmpNode == null) this._description = "";
            else this._description = tmpNode.InnerText;

            // Select is hex and only the first comma-separated field counts, e.g. "8001,x" gives
            // 0x8001; without the element all 16 bits are kept.
            tmpNode = btParams["Select"];
            if (tmpNode == null) _select = 0xFFFF;//15~0 select all bits
            else
            {
                SplittedCSV = tmpNode.InnerText.Split(',');
                _select = UInt16.Parse(SplittedCSV[0], NumberStyles.HexNumber);
            }

            _writeCmd = this._readCmd = 255; //COMPATIBILITY 0xFF = 255; if buttonread on a search parameter
            _writeIndex = this._readIndex = 0;
            this._access = "";
            tmpNode = btParams["ProfiBus"];
            if (tmpNode != null)
            {
                ParamText = tmpNode.InnerText;
                tmpI32 = tmpNode.InnerText.ToLower().IndexOf("read ");
                int wi = tmpNode.InnerText.ToLower().IndexOf("write ");
                if (tmpI32 >= 0)
                {
                    // RW only when "write" follows "read"; the read part then ends where "write"
                    // starts, so its index field may keep trailing blanks, which byte.Parse
                    // accepts.
                    if (wi > tmpI32)
                    {
                        _access = "RW";
                        SplittedCSV = tmpNode.InnerText.Substring(tmpI32 + 5, wi - (tmpI32 + 5)).Split(',');
                        _readCmd = byte.Parse(SplittedCSV[0]);
                        // The index needs a second field, and "$" must be its first character for
                        // hex, so no blank may sit between the comma and "$". A missing field or a
                        // value over 255 throws.
                        if (SplittedCSV[1][0] == '$') _readIndex = byte.Parse(SplittedCSV[1].Substring(1), NumberStyles.HexNumber);
                        else _readIndex = byte.Parse(SplittedCSV[1]);
                    }
                    else
                    {
                        _access = "RO";
                        SplittedCSV = tmpNode.InnerText.Substring(tmpI32 + 5).Split(',');
                        _readCmd = byte.Parse(SplittedCSV[0]);
                        if (SplittedCSV[1][0] == '$') _readIndex = byte.Parse(SplittedCSV[1].Substring(1), NumberStyles.HexNumber);
                        else _readIndex = byte.Parse(SplittedCSV[1]);
                    }
                }
                // The write part runs to the end of the text, so it must come last; its optional
                // third field is the data pattern.
                if (wi >= 0)
                {
                    // Access becomes "WO" only when no read part was found.
                    if (_access.Length == 0) _access = "WO";
                    // The offset skips only "write", leaving a leading blank in the command field,
                    // which byte.Parse accepts.
                    SplittedCSV = tmpNode.InnerText.Substring(wi + 5).Split(',');
                    _writeCmd = byte.Parse(SplittedCSV[0]);
                    if (SplittedCSV[1][0] == '$') _writeIndex = byte.Parse(SplittedCSV[1].Substring(1), NumberStyles.HexNumber);
                    else _writeIndex = byte.Parse(SplittedCSV[1]);
                    if (SplittedCSV.Length > 2) _dataPattern = Int32.Parse(SplittedCSV[2]);
                }
            }

            tmpNode = btParams["Type"];
            if (tmpNode != null) _type = btParams["Type"].InnerText;
            else _type = "";

            tmpNode = btParams["ToolTip"];
            if (tmpNode != null)
            {
                _toolTip = tmpNode.InnerText;
                if (_toolTip != null)
                {
                    //Newline 후행 포맷터 처리
                    sb = new StringBuilder();
                    // Every backslash becomes a line break, e.g. "Zero\Tare" shows as two lines in
                    // the tooltip.
                    for (int i = 0; i < btParams["ToolTip"].InnerText.Length; i++)
                    {
                        chr = btParams["ToolTip"].InnerText[i];
                        if (chr == '\\') sb.Append('\n');
                        else sb.Append(chr);
                    }
                    _toolTip = sb.ToString();
                }
                else _toolTip = "";
            }
            else _toolTip = "";
            return;
        }
        /// <summary>
        /// Overrode ToString(). For debugging and monitoring.
        /// </summary>
        /// <returns>fine-formating text</returns>
        public override string ToString()
        {
            // ID is padded to two digits ("[07]"); a missing ID prints "[-01]". ParamText stays
            // null without a ProfiBus element and then adds nothing.
            StringBuilder sb = new StringBuilder("[" + this._id.ToString("D2") + "]  ");
            sb.Append(this._name);
            sb.Append(": ");
            sb.Append(ParamText);
            return sb.ToString();
        }
    }
}
