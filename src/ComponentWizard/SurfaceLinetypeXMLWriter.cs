/*
 * Writes and reads a surface-linetype component as a Recipe whose funcRcp is SurfaceLtype, holding
 * a boundary Item and an infill Item. Init fills the layer keys, the infill linetype and the jig
 * options from a saved recipe node. Insert builds a fresh template fragment, writes those same
 * fields into it through the base Update helpers, and appends it to the document element. The
 * linetype is either a literal alias or, when hasDataBaseLinetypeAlias is set, the name of a table
 * column; the column methods use that name to keep the table's columns in line with the recipe.
 */
using System;
using System.Text;
using System.Xml;
using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.DB;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    public class SurfaceLinetypeXMLWriter : RecipeXMLWriter, System.ICloneable
    {
        //
        // Fields
        //

        private string layerKeyAll = string.Empty;
        /// <summary>
        /// Layer key written to the boundary Item; an empty value removes that Item's Layer
        /// element.
        /// </summary>
        public string LayerKeyAll
        {
            get { return layerKeyAll; }
            set { layerKeyAll = value; }
        }

        private string hatchLayer = string.Empty;
        /// <summary>
        /// Layer key of the infill Item, written into the same AcadEntityProps as the linetype.
        /// </summary>
        public string HatchLayer
        {
            get { return hatchLayer; }
            set { hatchLayer = value; }
        }

        private bool hasDataBaseLinetypeAlias = false;
        /// <summary>
        /// Chooses which linetype field is written and checked: true uses linetypeAliasField as a
        /// column name, false uses the literal linetypeAlias.
        /// </summary>
        public bool HasDataBaseLinetypeAlias
        {
            get { return hasDataBaseLinetypeAlias; }
            set { hasDataBaseLinetypeAlias = value; }
        }

        private string linetypeAliasField;
        /// <summary>
        /// Starts as the resource string "LinetypeField"; Init replaces it only when the saved
        /// Linetype has a ref attribute.
        /// </summary>
        public string LinetypeAliasField
        {
            get { return linetypeAliasField; }
            set { linetypeAliasField = value; }
        }

        private string linetypeAlias = string.Empty;
        public string LinetypeAlias
        {
            get { return linetypeAlias; }
            set { linetypeAlias = value; }
        }

        private bool allowXFlip = true;
        /// <summary>
        /// Both flips default to true and are written under Options/Jig as "true" or "false".
        /// </summary>
        public bool AllowXFlip
        {
            get { return allowXFlip; }
            set { allowXFlip = value; }
        }

        private bool allowYFlip = true;
        public bool AllowYFlip
        {
            get { return allowYFlip; }
            set { allowYFlip = value; }
        }

        private string startPrompt = string.Empty;
        /// <summary>
        /// Prompts start empty, and an empty prompt leaves its element out of the written recipe.
        /// </summary>
        public string StartPrompt
        {
            get { return startPrompt; }
            set { startPrompt = value; }
        }

        private string endPrompt = string.Empty;
        public string EndPrompt
        {
            get { return endPrompt; }
            set { endPrompt = value; }
        }
        //
        // Constructors
        //
        public SurfaceLinetypeXMLWriter() : base()
        {
            WizardStringResourceManager wizStringMgr = new WizardStringResourceManager();
            linetypeAliasField = wizStringMgr.GetString( "LinetypeField" );
        }

        //
        // Methods
        //

        //
        //	Virtual overrides
        //
        public override RecipeXMLWriter CreateInstance()
        {
            RecipeXMLWriter writer = new SurfaceLinetypeXMLWriter();
			return writer;
        }

        public override RecipeXMLWriter CloneMe()
        {
            // MemberwiseClone copies every field, including ViewName and IsDirty from the base
            // class; all of them are strings or bools, so the copy shares no object that can
            // change in place.
            SurfaceLinetypeXMLWriter newSurfaceWriter = (SurfaceLinetypeXMLWriter)this.Clone();
            return newSurfaceWriter;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        public override ComponentType GetComponentType()
	    {
            return ComponentType.SurfaceLinetype;
	    }

        public override void Insert( XmlDocument doc )
        {
			// The template is filled and updated while detached, so VerifyPath and every lookup
			// search only this Recipe. AppendChild then moves the fragment's content under the
			// document element, which must already exist.
			XmlDocumentFragment docFrag = doc.CreateDocumentFragment();

			InsertTemplate(docFrag);
            UpdateFragment(doc, docFrag);
			doc.DocumentElement.AppendChild(docFrag);
        }

        public override bool Init(XmlNode dataNode)
        {
            SetName(dataNode);
            // SetLayerKey always returns true, so only SetLinetypeOptions can make Init fail, and
            // the name and layer keys read before that stay changed.
            bool bSuccess = SetLayerKey(dataNode, "boundary", ref layerKeyAll);
            if (!bSuccess) return false;

            bSuccess = SetLayerKey(dataNode, "infill", ref hatchLayer);
            if (!bSuccess) return false;

            bSuccess = SetLinetypeOptions(dataNode);
            if (!bSuccess) return false;

            SetOptions(dataNode);

            return true;
        }
        
        /// <summary>
        /// Loading fails unless the infill Item has AcadEntityProps/Linetype. A ref attribute marks
        /// the text as a column name; only the field for that case is overwritten, and the other
        /// keeps its current value.
        /// </summary>
        private bool SetLinetypeOptions(XmlNode dataNode)
        {
			string xpath = "child::Data/Item[@idStr='infill']/AcadEntityProps/Linetype";
			XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
			if (idStrNode != null)
			{	
				XmlAttributeCollection attColl = idStrNode.Attributes;
				XmlAttribute attr = attColl["ref"];
				if (attr != null)
				{
                    linetypeAliasField = idStrNode.InnerText;
					hasDataBaseLinetypeAlias = true;
				}
				else
				{
                    linetypeAlias = idStrNode.InnerText;
					hasDataBaseLinetypeAlias = false;
				}
			}
            else
                return false;

            return true;
		}

        /// <summary>
        /// A missing flip element means true, and only the text "false" in any casing turns a flip
        /// off, so "0" or "no" still read as true. Missing prompt elements leave the current
        /// prompts as they are rather than clearing them.
        /// </summary>
        private void SetOptions(XmlNode dataNode)
        {
            string xpath = "child::Options/Jig/AllowXFlip";
            XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
            if (idStrNode == null)
            {
                allowXFlip = true;
            }
            else
            {
                string textValue = idStrNode.InnerText.ToLower();
                if (textValue == "false")
                    allowXFlip = false;
                else
                    allowXFlip = true;
            }

            xpath = "child::Options/Jig/AllowYFlip";
            idStrNode = dataNode.SelectSingleNode(xpath);
            if (idStrNode == null)
            {
                allowYFlip = true;
            }
            else
            {
                string textValue = idStrNode.InnerText.ToLower();
                if (textValue == "false")
                    allowYFlip = false;
                else
                    allowYFlip = true;
            }

            xpath = "child::Options/Jig/PromptStart";
            idStrNode = dataNode.SelectSingleNode(xpath);
            if (idStrNode != null)
            {
                startPrompt = idStrNode.InnerText;
            }

            xpath = "child::Options/Jig/PromptEnd";
            idStrNode = dataNode.SelectSingleNode(xpath);
            if (idStrNode != null)
            {
                endPrompt = idStrNode.InnerText;
            }
        }

        /// <summary>
        /// A name can clash only while the linetype comes from the table, and then only by format.
        /// Example: with linetypeAliasField "LTYPE", the call ("ltype", "DBTYPE_R8") returns false,
        /// while ("ltype", "DBTYPE_WVARCHAR") returns true. When hasDataBaseLinetypeAlias is false,
        /// every name is valid.
        /// </summary>
        public override bool IsColumnNameValid(string newName, string format)
        {
            if (hasDataBaseLinetypeAlias)
            {
                string strLinetypeAlias = linetypeAliasField.ToUpper();
                if (strLinetypeAlias == newName.ToUpper())
                {
                    if (format != "DBTYPE_WVARCHAR")
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Upper-casing both sides makes this a case-insensitive match; a literal alias never uses
        /// a column.
        /// </summary>
        public override bool IsUsingColumnName(string colName)
        {
            if (hasDataBaseLinetypeAlias)
            {
                string strLinetypeAlias = linetypeAliasField.ToUpper();
                if (strLinetypeAlias == colName.ToUpper())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only adds columns that neither container has yet: the linetype column as DBTYPE_WVARCHAR
        /// when the table supplies the linetype, and THICKNESS as DBTYPE_R8 in every case.
        /// </summary>
        public override void UpdateColumnMap(Autodesk.ADT.AecDtlDbLib.Data.ColumnDataContainer existingColumnInfo, Autodesk.ADT.AecDtlDbLib.Data.ColumnDataContainer newColumnInfo)
        {
            if (hasDataBaseLinetypeAlias)
			{
                if (!existingColumnInfo.ContainsKey(linetypeAliasField) && !newColumnInfo.ContainsKey(linetypeAliasField))
                    newColumnInfo.Add(new TableColumnInfo(linetypeAliasField, "DBTYPE_WVARCHAR", true));
			}

            if (!existingColumnInfo.ContainsKey("THICKNESS") && !newColumnInfo.ContainsKey("THICKNESS"))
                newColumnInfo.Add(new TableColumnInfo("THICKNESS", "DBTYPE_R8", true));
         }

        /// <summary>
        /// The infill and boundary Items start empty, and the Update helpers append their children.
        /// UpdateFragment depends on idStr being the Recipe's first attribute and Label its first
        /// child.
        /// </summary>
        private void InsertTemplate(XmlDocumentFragment docFrag)
        {
            WizardStringResourceManager wizStringMgr = new WizardStringResourceManager();
            string sectionStr = wizStringMgr.GetString("Section");
           
            string contents =
                "<Recipe idStr='section'>" +
                "<Label>"+sectionStr+"</Label>" +
                "<Implementation>" +
                "<ObjectARX appnameAlias='AECRCPBASE' funcRcp='SurfaceLtype'/>" +
                "</Implementation>"+
                "<Data>"+
                "<Item idStr='boundary'>" +
                "</Item>" +
                "<Item idStr='infill'>" +
                "</Item>" +
                "</Data>" +
                "</Recipe>";
            docFrag.InnerXml = contents;
        }

        private void UpdateFragment(XmlDocument doc, XmlDocumentFragment docFrag)
        {
            //Update Section name
            XmlNode rootNode = docFrag.FirstChild;
            // In the template, Attributes[0] is idStr and FirstChild is the Label. Both take
            // ViewName, and SetName reads the Label back on load.
            XmlAttribute nameAttr = rootNode.Attributes[0];
            nameAttr.Value = ViewName;
            XmlNode labelNode = rootNode.FirstChild;
            labelNode.InnerText = ViewName;

            // The boundary Item gets only a Layer; with an empty layerKeyAll it is left holding an
            // empty AcadEntityProps.
            UpdateLayerKey(doc, docFrag, "boundary", layerKeyAll);
            // An empty infill layer key drops the Layer node, and UpdateLinetype then writes the
            // Linetype path beside it.
            UpdateLayerKey(doc, docFrag, "infill", hatchLayer);
            // When the infill Layer exists, VerifyPath finds its AcadEntityProps, so Linetype is
            // appended after it in that element.
            UpdateLinetype(doc, docFrag, "infill", linetypeAliasField, linetypeAlias, hasDataBaseLinetypeAlias);
            // The template has no Options element, so this creates Options under the Recipe, after
            // Data.
            UpdateOptions(doc, docFrag);
        }


        /// <summary>
        /// VerifyPath has just created each element, so every lookup finds it. The flips are
        /// written as lowercase "true" or "false", which SetOptions reads back. A prompt element is
        /// created and then removed when its prompt is empty; with both prompts empty, Jig holds
        /// only the two flips.
        /// </summary>
        private void UpdateOptions(XmlDocument doc, XmlDocumentFragment docFrag)
        {
            string xPath = "//Options/Jig/AllowXFlip";
            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            XmlNode node = docFrag.FirstChild.SelectSingleNode(xPath);
            node.InnerText = allowXFlip.ToString().ToLower();

            xPath = "//Options/Jig/AllowYFlip";
            bSuccess = VerifyPath(doc, docFrag, xPath);
            node = docFrag.FirstChild.SelectSingleNode(xPath);
            node.InnerText = allowYFlip.ToString().ToLower();

            xPath = "//Options/Jig/PromptStart";
            bSuccess = VerifyPath(doc, docFrag, xPath);
            node = docFrag.FirstChild.SelectSingleNode(xPath);
            if (node != null && startPrompt.Length == 0)
            {
                XmlNode parentNode = node.ParentNode;
                parentNode.RemoveChild(node);
            }
            else
            {
                node.InnerText = startPrompt;
            }

            xPath = "//Options/Jig/PromptEnd";
            bSuccess = VerifyPath(doc, docFrag, xPath);
            node = docFrag.FirstChild.SelectSingleNode(xPath);
            if (node != null && endPrompt.Length == 0)
            {
                XmlNode parentNode = node.ParentNode;
                parentNode.RemoveChild(node);
            }
            else
            {
                node.InnerText = endPrompt;
            }
        }
    }
}
