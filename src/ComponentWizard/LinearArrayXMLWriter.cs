using System;
using System.Globalization;
using System.Xml;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    /// <summary>
    /// This class is derived from RecipeXMLWriter.  It is used to generate XML for LinearArray components.
    /// </summary>
    public class LinearArrayXMLWriter : RecipeXMLWriter, ICloneable, IBlockLibLocation
    {
        string blockLibLocation = String.Empty;
        bool remapLayers = true;  // implies a default because this is no longer part of the UI
        string layerKeyAll = String.Empty;
        bool blockAll;
        bool hasRepeatBlockField;
        string repeatBlock = String.Empty;
        string repeatBlockField;
        bool hasRepeatBlockScaleField;
        string repeatBlockScaleField;
        double repeatBlockScale = 1.0d;
        /// <summary>
        /// Selects where the repeat width comes from. "Db" reads it from the column named by
        /// repeatBlockWidthField. "Ext" writes no Width element at all. Any other value writes the
        /// fixed repeatBlockWidth; SetOptions uses String.Empty for this case.
        /// </summary>
        string repeatBlockWidthType = "Db";
        string repeatBlockWidthField;
        double repeatBlockWidth = 1.0d;
        double gapSpacing;
        bool isBlockOrientedX;
        bool isJigOrientedX;
        string startPrompt = String.Empty;
        string endPrompt = String.Empty;
        bool displayCount;
        string countPrompt = String.Empty;
        bool allowXFlip;
        bool allowYFlip;

        /// <summary>
        /// Constructor
        /// </summary>
        public LinearArrayXMLWriter()
        {
            // Default column names come from the wizard's string resources, so IsUsingColumnName
            // and UpdateColumnMap have names before Init runs. Because the width type defaults to
            // "Db", the width column counts as used from the start.
            WizardStringResourceManager strRes = new WizardStringResourceManager();

            repeatBlockField = strRes.GetString("RepeatBlockField");
            repeatBlockScaleField = strRes.GetString("RepeatScaleField");
            repeatBlockWidthField = strRes.GetString("RepeatWidthField");
        }

        /// <summary>
        /// Create a new LinearArrayXMLWriter
        /// </summary>
        /// <returns>The new LinearArrayXMLWriter</returns>
        public override RecipeXMLWriter CreateInstance()
        {
            return new LinearArrayXMLWriter();
        }

        /// <summary>
        /// Return LinearArray component type
        /// </summary>
        /// <returns>ComponentType.LinearArray</returns>
        public override ComponentType GetComponentType()
        {
            return ComponentType.LinearArray;
        }

        /// <summary>
        /// Create a clone of this instance of the LinearArray component
        /// </summary>
        /// <returns>The cloned LinearArray component</returns>
        public override RecipeXMLWriter CloneMe()
        {
            // MemberwiseClone copies every field. The fields declared here are value types or
            // strings, so the copy shares nothing from this class that either side can change in
            // place.
            LinearArrayXMLWriter xmlInfo = (LinearArrayXMLWriter)Clone();
            
            return xmlInfo;
        }
        #region ICloneable Members
        /// <summary>
        /// Create a clone of this 
        /// </summary>
        /// <returns>The clone of this LinearArray component</returns>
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
            // The template must be in place first because UpdateFragment looks up its Recipe,
            // Label and Item nodes. The fragment joins the document only after it is filled, so
            // the "//Options/..." lookups in UpdateOptions can match only inside this fragment and
            // not the Options of recipes already in the document.
            XmlDocumentFragment newFrag = doc.CreateDocumentFragment();

            InsertTemplate(newFrag);
            UpdateFragment(doc, newFrag);
            doc.DocumentElement.AppendChild(newFrag);
        }
		
        /// <summary>
        /// This method is used to set the XmlWriter props based on any existing information
        /// about a LinearArray
        /// </summary>
        /// <param name="dataNode">Xml fragment with component info</param>
        /// <returns>Returns true if initialization was sucessfull; otherwise returns false</returns>
        public override bool Init(XmlNode dataNode)
        {
            // Steps stop at the first failure. A false return leaves whatever SetName and the
            // earlier calls already stored, and SetOptions runs only once the block data and layer
            // key were read.
            SetName(dataNode);
            if (!SetBlockData(dataNode, "block", ref blockLibLocation, ref remapLayers, ref repeatBlockField, ref repeatBlock, ref hasRepeatBlockField))
                return false;
            SetScale(dataNode, "block", ref repeatBlockScaleField, ref repeatBlockScale, ref hasRepeatBlockScaleField);
            if (!SetLayerKey(dataNode, "block", ref layerKeyAll))
                return false;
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
            // A name is rejected only when it matches a column this component uses, ignoring case,
            // while asking for a different type. The block column must be DBTYPE_WVARCHAR, and the
            // scale and width columns DBTYPE_R8. Names the component does not use are always
            // valid. For example, with repeatBlockScaleField "Scale" in use, ("scale",
            // "DBTYPE_WVARCHAR") returns false and ("scale", "DBTYPE_R8") returns true.
            if ((hasRepeatBlockField && repeatBlockField.ToUpper() == newName.ToUpper() && format != "DBTYPE_WVARCHAR") ||
                (hasRepeatBlockScaleField && repeatBlockScaleField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8") ||
                (repeatBlockWidthType == "Db" && repeatBlockWidthField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8"))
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
            // The width column counts only while the width type is "Db". Under "Ext" or a fixed
            // width its name is free, even though repeatBlockWidthField still holds it.
            if ((hasRepeatBlockField && repeatBlockField.ToUpper() == colName.ToUpper()) ||
                (hasRepeatBlockScaleField && repeatBlockScaleField.ToUpper() == colName.ToUpper()) ||
                (repeatBlockWidthType == "Db" && repeatBlockWidthField.ToUpper() == colName.ToUpper()))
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
            // Each column is added at most once. If two fields share a name, only the first is
            // added, with that field's type. For example, a block field and a scale field both
            // named "X" give one DBTYPE_WVARCHAR column.
            if (hasRepeatBlockField && 
                !existingColumnInfo.ContainsKey(repeatBlockField) && !newColumnInfo.ContainsKey(repeatBlockField))
                newColumnInfo.Add(new TableColumnInfo(repeatBlockField, "DBTYPE_WVARCHAR", true));
            if (hasRepeatBlockScaleField &&
                !existingColumnInfo.ContainsKey(repeatBlockScaleField) && !newColumnInfo.ContainsKey(repeatBlockScaleField))
                newColumnInfo.Add(new TableColumnInfo(repeatBlockScaleField, "DBTYPE_R8", true));
            if (repeatBlockWidthType == "Db" &&
                !existingColumnInfo.ContainsKey(repeatBlockWidthField) && !newColumnInfo.ContainsKey(repeatBlockWidthField))
                newColumnInfo.Add(new TableColumnInfo(repeatBlockWidthField, "DBTYPE_R8", true));
        }

        #region Properties

        /// <summary>The location of the primary block library</summary>
        public string BlockLibLocation { get => blockLibLocation; set => blockLibLocation = value; }

        /// <summary>Remap layers</summary>
        public bool RemapLayers { get => remapLayers; set => remapLayers = value; }

        /// <summary>The layer key for all</summary>
        public string LayerKeyAll { get => layerKeyAll; set => layerKeyAll = value; }

        /// <summary>block all</summary>
        public bool BlockAll { get => blockAll; set => blockAll = value; }

        /// <summary>True if has repeat block</summary>
        public bool HasRepeatBlockField { get => hasRepeatBlockField; set => hasRepeatBlockField = value; }

        /// <summary>The repeat block</summary>
        public string RepeatBlock { get => repeatBlock; set => repeatBlock = value; }
        /// <summary>The repeat block field</summary>
        public string RepeatBlockField { get => repeatBlockField; set => repeatBlockField = value; }

        /// <summary>True if has repeat block scale field</summary>
        public bool HasRepeatBlockScaleField { get => hasRepeatBlockScaleField; set => hasRepeatBlockScaleField = value; }
        /// <summary>The repeat block scale field</summary>
        public string RepeatBlockScaleField { get => repeatBlockScaleField; set => repeatBlockScaleField = value; }
        /// <summary>The repeat block scale</summary>
        public double RepeatBlockScale { get => repeatBlockScale; set => repeatBlockScale = value; }

        /// <summary>The repeat block width type</summary>
        public string RepeatBlockWidthType { get => repeatBlockWidthType; set => repeatBlockWidthType = value; }
        /// <summary>The repeat block width field</summary>
        public string RepeatBlockWidthField { get => repeatBlockWidthField; set => repeatBlockWidthField = value; }
        /// <summary>The repeat block width</summary>
        public double RepeatBlockWidth { get => repeatBlockWidth; set => repeatBlockWidth = value; }

        /// <summary>The gap spacing</summary>
        public double GapSpacing { get => gapSpacing; set => gapSpacing = value; }

        /// <summary>True if the block is oriented on X</summary>
        public bool IsBlockOrientedX { get => isBlockOrientedX; set => isBlockOrientedX = value; }
        /// <summary>True if the jig is oriented on X</summary>
        public bool IsJigOrientedX { get => isJigOrientedX; set => isJigOrientedX = value; }

        /// <summary>The prompt for the start</summary>
        public string StartPrompt { get => startPrompt; set => startPrompt = value; }
        /// <summary>The prompt for the end</summary>
        public string EndPrompt { get => endPrompt; set => endPrompt = value; }

        /// <summary>True if the counts are to be displayed</summary>
        public bool DisplayCount { get => displayCount; set => displayCount = value; }

        /// <summary>The prompt for the count</summary>
        public string CountPrompt { get => countPrompt; set => countPrompt = value; }

        /// <summary>True if the X axis can be flipped</summary>
        public bool AllowXFlip { get => allowXFlip; set => allowXFlip = value; }
        /// <summary>True if the Y axis can be flipped</summary>
        public bool AllowYFlip { get => allowYFlip; set => allowYFlip = value; }

        #endregion // Properties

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
                "<ObjectARX appnameAlias='AECRCPBASE' funcRcp='LinearArray'/>" +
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
            // The Recipe element's only attribute, idStr, and the template's Label text are both
            // overwritten with the view name.
            XmlNode docNode = docFrag.FirstChild;
            XmlAttribute attr = docNode.Attributes[0];
            attr.Value = this.ViewName;
            XmlNode label = docNode.FirstChild;
            label.InnerText = this.ViewName;

            string block;

            // With a database field, the value written is the column name rather than a block
            // name.
            if (hasRepeatBlockField)
                block = repeatBlockField;
            else
                block = repeatBlock;

            // bool.ToString gives "True" or "False". Unlike the option values, this one is not
            // lowercased.
            UpdateBlock(doc, docFrag, "block", blockLibLocation, remapLayers.ToString(), 
                block, hasRepeatBlockField);
            UpdateScale(doc, docFrag, "block", repeatBlockScaleField, repeatBlockScale.ToString(CultureInfo.InvariantCulture), 
                hasRepeatBlockScaleField);
            UpdateLayerKey(doc, docFrag, "block", layerKeyAll);
            UpdateOptions(doc, docFrag);
        }

        /// <summary>
        /// This method places/overwrites the updated options data into the xml
        /// document fragment.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="docFrag"></param>
        private void UpdateOptions(XmlDocument doc, XmlDocumentFragment docFrag)
        {
            string path = "//Options/JigEnt/Width";
            bool validPath = VerifyPath(doc, docFrag, path);

            XmlNode node = docFrag.FirstChild.SelectSingleNode(path);
            // Removing Width is what lets "Ext" survive a round trip, since SetOptions maps a
            // missing Width element back to "Ext".
            if (repeatBlockWidthType == "Ext")  // Remove if exists
            {
                XmlNode parent = node.ParentNode;
                parent.RemoveChild(node);
            }
            else if (repeatBlockWidthType == "Db")
            {
                // The ref="dbTable" attribute marks the text as a column name. SetOptions checks
                // only that a ref attribute exists, not its value.
                XmlNode refAttr = doc.CreateNode(XmlNodeType.Attribute, "ref", string.Empty);
                refAttr.Value = "dbTable";
                node.InnerText = repeatBlockWidthField;
                node.Attributes.SetNamedItem(refAttr);
            }
            else // base value
            {
                // SetOptions reads this fixed width back with double.Parse and sets the type to
                // String.Empty.
                node.InnerText = repeatBlockWidth.ToString(CultureInfo.InvariantCulture);
            }

            path = "//Options/RcpFunc/PackageAsBlock";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            // Flags are written as lowercase "true" or "false". SetOptions compares against
            // "false" ignoring case, so any other text reads back as true.
            node.InnerText = blockAll.ToString().ToLower();

            path = "//Options/JigEnt/IsOrientedX";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = isBlockOrientedX.ToString().ToLower();

            path = "//Options/JigEnt/GapSpacing";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = GapSpacing.ToString(CultureInfo.InvariantCulture);

            path = "//Options/Jig/IsOrientedX";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = isJigOrientedX.ToString().ToLower();

            path = "//Options/Jig/AllowXFlip";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowXFlip.ToString().ToLower();

            path = "//Options/Jig/AllowYFlip";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = allowYFlip.ToString().ToLower();

            path = "//Options/Jig/AllowCount";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            node.InnerText = displayCount.ToString().ToLower();


            path = "//Options/Jig/PromptCount";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            // An empty prompt drops the element. Reading it back then leaves the prompt at its
            // current value, which is String.Empty for a new writer.
            if (node != null && countPrompt.Length == 0) // Remove if exists
            {
                node.ParentNode.RemoveChild(node);
            }
            else
            {
                node.InnerText = countPrompt;
            }

            path = "//Options/Jig/PromptStart";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            if (node != null && startPrompt.Length == 0) // Remove if exists
            {
                node.ParentNode.RemoveChild(node);
            }
            else
            {
                node.InnerText = startPrompt;
            }

            path = "//Options/Jig/PromptEnd";
            validPath = VerifyPath(doc, docFrag, path);
            node = docFrag.FirstChild.SelectSingleNode(path);
            if (node != null && endPrompt.Length == 0) // Remove if exists
            {
                node.ParentNode.RemoveChild(node);
            }
            else
            {
                node.InnerText = endPrompt;
            }
        }

        /// <summary>
        /// This method extracts the component's optional data from the dataNode.
        /// </summary>
        /// <param name="dataNode">the xml node</param>
        private void SetOptions(XmlNode dataNode)
        {
            // Reading mirrors UpdateOptions: no Width element means "Ext", a ref attribute means a
            // database column, and plain text means a fixed width.
            string path = "child::Options/JigEnt/Width";
            XmlNode node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                repeatBlockWidthType = "Ext";
            }
            else
            {
                // Attributes is null only for nodes that are not elements. Both non-ref branches
                // treat the text as a fixed number.
                XmlAttributeCollection coll = node.Attributes;
                if (coll != null)
                {
                    XmlAttribute attr = coll["ref"];
                    if (attr != null)
                    {
                        repeatBlockWidthField = node.InnerText;
                        repeatBlockWidthType = "Db";
                    }
                    else
                    {
                        // double.Parse throws FormatException if the text is not a number. Nothing
                        // here catches it, so it leaves Init as an exception rather than a false
                        // return.
                        repeatBlockWidth = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                        repeatBlockWidthType = String.Empty;
                    }
                }
                else
                {
                    repeatBlockWidth = double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    repeatBlockWidthType = String.Empty;
                }
            }

            path = "child::Options/RcpFunc/PackageAsBlock";
            node = dataNode.SelectSingleNode(path);
            // A missing flag element reads as true, while the field initializers leave these flags
            // false. So a writer never given a recipe writes false where a recipe without Options
            // reads true.
            if (node == null)
            {
                blockAll = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    blockAll = false;
                else
                    blockAll = true; 
            }

            path = "child::Options/JigEnt/IsOrientedX";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                isBlockOrientedX = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    isBlockOrientedX = false;
                else
                    isBlockOrientedX = true;
            }

            // Gap spacing and the three prompts keep their current values when their elements are
            // missing.
            path = "child::Options/JigEnt/GapSpacing";
            node = dataNode.SelectSingleNode(path);
            if (node != null) 
                gapSpacing = double.Parse(node.InnerText, CultureInfo.InvariantCulture);

            path = "child::Options/Jig/IsOrientedX";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                isJigOrientedX = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    isJigOrientedX = false;
                else
                    isJigOrientedX = true;
            }

            path = "child::Options/Jig/AllowXFlip";
            node = dataNode.SelectSingleNode(path);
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


            path = "child::Options/Jig/AllowCount";
            node = dataNode.SelectSingleNode(path);
            if (node == null)
            {
                displayCount = true;
            }
            else
            {
                if (node.InnerText.ToLower() == "false")
                    displayCount = false;
                else
                    displayCount = true;
            }

            path = "child::Options/Jig/PromptCount";
            node = dataNode.SelectSingleNode(path);
            if (node != null)
                countPrompt = node.InnerText;

            path = "child::Options/Jig/PromptStart";
            node = dataNode.SelectSingleNode(path);
            if (node != null)
                startPrompt = node.InnerText;

            path = "child::Options/Jig/PromptEnd";
            node = dataNode.SelectSingleNode(path);
            if (node != null)
                endPrompt = node.InnerText;

        }

    }
}
