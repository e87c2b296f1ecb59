using System;
using System.Globalization;
using System.Xml;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    /// <summary>
    /// Summary description for StampXMLWriter.
    /// </summary>
    public class StampXMLWriter : RecipeXMLWriter, ICloneable, IBlockLibLocation
    {
        string blockLibLocation = String.Empty;
        bool remapLayers = true;  // implies a default because this is no longer part of the UI
        string layerKeyAll = String.Empty;
        bool hasBlockField;
        string block = String.Empty;
        string blockField;
        bool hasBlockScaleField;
        string blockScaleField;
        double blockScale = 1.0d;
        bool allowXFlip;
        bool allowYFlip;
        bool allowScaling;
        bool allowRotation;
        bool allowBasePt;

        /// <summary>
        /// Constructor
        /// </summary>
        public StampXMLWriter()
        {
            WizardStringResourceManager strRes = new WizardStringResourceManager();

            // Default column names come from the wizard's string resources, so the column checks
            // have names before Init runs.
            blockField = strRes.GetString("BlockField");
            blockScaleField = strRes.GetString("StartScaleField");
        }

        /// <summary>
        /// Create a new StampXMLWriter
        /// </summary>
        /// <returns>The new StampXMLWriter</returns>
        public override RecipeXMLWriter CreateInstance()
        {
            return new StampXMLWriter();
        }

        /// <summary>
        /// Return Stamp component type
        /// </summary>
        /// <returns>ComponentType.Stamp</returns>
        public override ComponentType GetComponentType()
        {
            return ComponentType.Stamp;
        }

        /// <summary>
        /// Create a clone of this instance of the Stamp component
        /// </summary>
        /// <returns>The cloned Stamp component</returns>
        public override RecipeXMLWriter CloneMe()
        {
            // MemberwiseClone copies every field. The fields declared here are value types or
            // strings, so the copy shares nothing from this class that can change in place.
            StampXMLWriter xmlInfo = (StampXMLWriter)Clone();

            return xmlInfo;
        }
        #region ICloneable Members
        /// <summary>
        /// Create a clone of this 
        /// </summary>
        /// <returns>The clone of this Stamp component</returns>
        public Object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
        /// <summary>
        /// This method is used to property modify the recipe xml fragment with the component
        /// </summary>
        /// <param name="doc">The recipe (xml document) to update</param>
        public override void Insert(XmlDocument doc)
        {
            // The template goes in first because UpdateFragment looks up its nodes. The fragment
            // joins the document only when filled, so the "//Options/..." lookups can match only
            // inside it.
            XmlDocumentFragment newFrag = doc.CreateDocumentFragment();

            InsertTemplate(newFrag);
            UpdateFragment(doc, newFrag);
            doc.DocumentElement.AppendChild(newFrag);
        }

        /// <summary>
        /// This method is used to set the XmlWriter props based on any existing information
        /// about a Stamp
        /// </summary>
        /// <param name="dataNode">Xml fragment with component info</param>
        /// <returns>Returns true if initialization was sucessfull; otherwise returns false</returns>
        public override bool Init(XmlNode dataNode)
        {
            // Here the layer key is read before the scale. A false from SetBlockData or
            // SetLayerKey stops Init before the scale and options are read, while SetScale has no
            // failure result.
            SetName(dataNode);
            if (!SetBlockData(dataNode, "block", ref blockLibLocation, ref remapLayers, ref blockField, ref block, ref hasBlockField))
                return false;
            if (!SetLayerKey(dataNode, "block", ref layerKeyAll))
                return false;
            SetScale(dataNode, "block", ref blockScaleField, ref blockScale, ref hasBlockScaleField);
            SetOptions(dataNode);
            
            return true;
        }

        /// <summary>
        /// This method is called to determine if a column name is valid.  Each component
        /// has its own set of rules for ensuring that the name is valid.
        /// </summary>
        /// <param name="newName">the new name to verify</param>
        /// <param name="format">the format defined for the field</param>
        /// <returns>true if valid; false if invalid</returns>
        public override bool IsColumnNameValid(string newName, string format)
        {
            // A name is rejected only when it matches a used column, ignoring case, with the wrong
            // type. The block column must be DBTYPE_WVARCHAR and the scale column DBTYPE_R8. Names
            // not used here are always valid.
            if ((hasBlockField && blockField.ToUpper() == newName.ToUpper() && format != "DBTYPE_WVARCHAR") ||
                (hasBlockScaleField && blockScaleField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8"))
                return false;
            return true;
        }

        /// <summary>
        /// This method is called to determine if a colName is already used by a field
        /// in this component.
        /// </summary>
        /// <param name="colName">the column name</param>
        /// <returns>true if already used; false otherwise</returns>
        public override bool IsUsingColumnName(string colName)
        {
            // The scale column counts only while hasBlockScaleField is set, even though
            // blockScaleField keeps its name otherwise.
            if ((hasBlockField && blockField.ToUpper() == colName.ToUpper()) ||
                (hasBlockScaleField && blockScaleField.ToUpper() == colName.ToUpper()))
                return true;
            return false;
        }

        /// <summary>
        /// This method is called to verify that the new fields on the form are unique.
        /// First, make sure that the column name isn't in the existing column names.  If
        /// it isn't, then make sure that it isn't already in the new columns.  If it is
        /// not, add it to the new columns.
        /// </summary>
        /// <param name="existingColumnInfo">the existing column data</param>
        /// <param name="newColumnInfo">the new column data</param>
        public override void UpdateColumnMap(ColumnDataContainer existingColumnInfo, ColumnDataContainer newColumnInfo)
        {
            // Each column is added at most once, and a name already in either container is
            // skipped. So a block and a scale field sharing a name give one DBTYPE_WVARCHAR
            // column.
            if (hasBlockField && 
                !existingColumnInfo.ContainsKey(blockField) && !newColumnInfo.ContainsKey(blockField))
                newColumnInfo.Add(new TableColumnInfo(blockField, "DBTYPE_WVARCHAR", true));
            if (hasBlockScaleField &&
                !existingColumnInfo.ContainsKey(blockScaleField) && !newColumnInfo.ContainsKey(blockScaleField))
                newColumnInfo.Add(new TableColumnInfo(blockScaleField, "DBTYPE_R8", true));
        }
        /// <summary>The location of the primary component library</summary>
        public string BlockLibLocation { get => blockLibLocation; set => blockLibLocation = value; }
        /// <summary>True to remap layers</summary>
        public bool RemapLayers { get => remapLayers; set => remapLayers = value; }
        /// <summary>The layer key for all</summary>
        public string LayerKeyAll { get => layerKeyAll; set => layerKeyAll = value; }
        /// <summary>True if has block field</summary>
        public bool HasBlockField { get => hasBlockField; set => hasBlockField = value; }
        /// <summary>The block field</summary>
        public string BlockField { get => blockField; set => blockField = value; }
        /// <summary>The block</summary>
        public string Block { get => block; set => block = value; }

        /// <summary>True if has block scale field</summary>
        public bool HasBlockScaleField { get => hasBlockScaleField; set => hasBlockScaleField = value; }
        /// <summary>The block scale field</summary>
        public string BlockScaleField { get => blockScaleField; set => blockScaleField = value; }
        /// <summary>The block scale</summary>
        public double BlockScale { get => blockScale; set => blockScale = value; }

        /// <summary>Allow flipping on the X axis</summary>
        public bool AllowXFlip { get => allowXFlip; set => allowXFlip = value; }
        /// <summary>Allow flipping on the Y axis</summary>
        public bool AllowYFlip { get => allowYFlip; set => allowYFlip = value; }
        /// <summary>Allow scaling while dragging</summary>
        public bool AllowScaling { get => allowScaling; set => allowScaling = value; }
        /// <summary>Allow the rotation</summary>
        public bool AllowRotation { get => allowRotation; set => allowRotation = value; }
        /// <summary>Allow the base point</summary>
        public bool AllowBasePt { get => allowBasePt; set => allowBasePt = value; }

        /// <summary>
        /// This method inserts the xml template for the component into the docFrag.
        /// </summary>
        /// <param name="docFrag">The component's xml fragment</param>
        private void InsertTemplate(XmlDocumentFragment docFrag)
        {
            WizardStringResourceManager strRes = new WizardStringResourceManager();

            String viewName = strRes.GetString("Section");
            docFrag.InnerXml =
                "<Recipe idStr='section'>" +
                "<Label>" + viewName + "</Label>" +
                "<Implementation>" +
                "<ObjectARX appnameAlias='AECRCPBASE' funcRcp='Stamp'/>" +
                "</Implementation>" +
                "<Data>" +
                "<Item idStr='block'></Item>" +
                "</Data>" +
                "</Recipe>";
        }

        /// <summary>
        /// This method inserts the elements into the xml document fragment that
        /// represents the component.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="docFrag"></param>
        private void UpdateFragment(XmlDocument doc, XmlDocumentFragment docFrag)
        {
            // idStr and the template's Label text are overwritten with the view name.
            XmlNode docNode = docFrag.FirstChild;
            XmlAttribute attr = docNode.Attributes[0];
            attr.Value = this.ViewName;
            XmlNode label = docNode.FirstChild;
            label.InnerText = this.ViewName;

            string m_block;

            // With a database field, the column name is written in place of a block name.
            if (hasBlockField)
                m_block = blockField;
            else
                m_block = block;

            // bool.ToString gives "True" or "False", not lowercased like the option values.
            UpdateBlock(doc, docFrag, "block", blockLibLocation, remapLayers.ToString(), 
                m_block, hasBlockField);
            UpdateScale(doc, docFrag, "block", blockScaleField, blockScale.ToString(CultureInfo.InvariantCulture), 
                hasBlockScaleField);
            UpdateLayerKey(doc, docFrag, "block", layerKeyAll);
            UpdateOptions(doc, docFrag);
        }

        /// <summary>
        /// This method extracts the component's optional data from the dataNode.
        /// </summary>
        /// <param name="dataNode">the xml node</param>
        private void SetOptions(XmlNode dataNode)
        {
            // A missing flag reads as true, except AllowScaling, which defaults to false. Any text
            // other than "false", in any case, reads as true.
            string path = "child::Options/Jig/AllowXFlip";
            XmlNode node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                allowXFlip = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    allowXFlip = false;
                else
                    allowXFlip = true;
            }

            path = "child::Options/Jig/AllowYFlip";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                allowYFlip = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    allowYFlip = false;
                else
                    allowYFlip = true;
            }

            path = "child::Options/Jig/AllowScaling";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                allowScaling = false;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    allowScaling = false;
                else
                    allowScaling = true;
            }

            path = "child::Options/Jig/AllowRotation";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                allowRotation = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    allowRotation = false;
                else
                    allowRotation = true;
            }

            path = "child::Options/Jig/AllowBasePt";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                allowBasePt = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    allowBasePt = false;
                else
                    allowBasePt = true;
            }
        }

        /// <summary>
        /// This method places/overwrites the updated options data into the xml
        /// document fragment.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="docFrag"></param>
        private void UpdateOptions(XmlDocument doc, XmlDocumentFragment docFrag)
        {
            // Every flag is written as lowercase "true" or "false", so SetOptions reads back the
            // same values.
            string path = "//Options/Jig/AllowXFlip";
            bool validPath = VerifyPath(doc, docFrag, path);
            XmlNode node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowXFlip.ToString().ToLower();

            path = "//Options/Jig/AllowYFlip";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowYFlip.ToString().ToLower();

            path = "//Options/Jig/AllowScaling";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowScaling.ToString().ToLower();

            path = "//Options/Jig/AllowRotation";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowRotation.ToString().ToLower();

            path = "//Options/Jig/AllowBasePt";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowBasePt.ToString().ToLower();
        }
    }
}
