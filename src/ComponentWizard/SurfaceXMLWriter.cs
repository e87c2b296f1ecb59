/*
 * Writes and reads a surface component as a Recipe whose funcRcp is Surface or SurfaceTop, chosen
 * by isSurfaceTopType, with a doHatch check box and boundary and infill Items. Init fills the
 * layer keys, the infill hatch and the jig options from a saved recipe node. Insert builds the
 * template fragment, writes those fields into it through the base Update helpers, and appends it
 * to the document element. The hatch is either a literal alias or, when hasDataBaseHatchAlias is
 * set, a table column name, which the column methods check and add to the schema.
 */
using System;
using System.Text;
using System.Xml;
using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.DB;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    public class SurfaceXMLWriter : RecipeXMLWriter, ICloneable
    {
        //
        // Fields
        //

        private bool isSurfaceTopType = false;
        /// <summary>
        /// This flag selects both the reported component type and the funcRcp name in the template.
        /// Init does not read it, so it must be set on the instance before Insert.
        /// </summary>
        public bool IsSurfaceTopType
        {
            get { return isSurfaceTopType; }
            set { isSurfaceTopType = value; }
        }

        private string layerKeyAll = string.Empty;
        public string LayerKeyAll
        {
            get{  return layerKeyAll; }
            set { layerKeyAll = value; }
        }

        private string hatchLayer = string.Empty;
        /// <summary>
        /// Layer key of the infill Item; it shares that Item with the hatch alias but sits in
        /// AcadEntityProps, not AcadHatchProps.
        /// </summary>
        public string HatchLayer
        {
            get { return hatchLayer; }
            set { hatchLayer = value; }
        }

        private bool hasDataBaseHatchAlias = false;
        /// <summary>
        /// When true, hatchAliasField is written as a column name with ref="dbTable"; when false,
        /// the literal hatchAlias is written instead.
        /// </summary>
        public bool HasDataBaseHatchAlias
        {
            get { return hasDataBaseHatchAlias; }
            set { hasDataBaseHatchAlias = value; }
        }

        private string hatchAliasField;
        /// <summary>
        /// Starts as the resource string "HatchField"; Init replaces it only when the saved
        /// HatchAlias has a ref attribute.
        /// </summary>
        public string HatchAliasField
        {
            get{ return hatchAliasField; }
            set{ hatchAliasField = value; }
        }

        private string hatchAlias = string.Empty;
        public string HatchAlias
        {
            get{ return hatchAlias; }
            set{ hatchAlias = value; }
        }

        private bool allowXFlip = true;
        /// <summary>
        /// Flips default to true; prompts default to empty, and an empty prompt omits its element
        /// when the recipe is written.
        /// </summary>
        public bool AllowXFlip
        {
            get{ return allowXFlip; }
            set{ allowXFlip = value; }
        }

        private bool allowYFlip = true;
        public bool AllowYFlip
        {
            get{ return allowYFlip; }
            set{ allowYFlip = value; }
        }

        private string startPrompt = string.Empty;
        public string StartPrompt
        {
            get{ return startPrompt; }
            set{ startPrompt = value; }
        }

        private string endPrompt = string.Empty;
        public string EndPrompt
        {
            get{ return endPrompt; }
            set{ endPrompt = value; }
        }
        //
        // Constructors
        //
        public SurfaceXMLWriter() : base()
        {
            WizardStringResourceManager wizStringMgr = new WizardStringResourceManager();
            hatchAliasField = wizStringMgr.GetString( "HatchField" );
        }

        //
        // Methods
        //

        //
        //	Virtual overrides
        //
        public override RecipeXMLWriter CreateInstance()
        {
            RecipeXMLWriter writer = new SurfaceXMLWriter();
			return writer;
        }

        public override RecipeXMLWriter CloneMe()
        {
            // MemberwiseClone also copies isSurfaceTopType and the base ViewName, so the copy
            // writes the same kind of recipe under the same name.
            SurfaceXMLWriter newSurfaceWriter = (SurfaceXMLWriter)this.Clone();
            return newSurfaceWriter;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        public override ComponentType GetComponentType()
	    {
            // Init never reads funcRcp back, so the type reported after loading depends only on
            // the flag set on the instance.
            if (isSurfaceTopType)
                return ComponentType.SurfaceTop;
            else
                return ComponentType.Surface;
	    }

        public override void Insert( XmlDocument doc )
        {
			// Building in a detached fragment lets VerifyPath search only this Recipe. AppendChild
			// then moves the fragment's content under the document element, which must exist.
			XmlDocumentFragment docFrag = doc.CreateDocumentFragment();

			InsertTemplate(docFrag);
            UpdateFragment(doc, docFrag);
			doc.DocumentElement.AppendChild(docFrag);
        }

        public override bool Init(XmlNode dataNode)
        {
            SetName(dataNode);
            // SetLayerKey cannot fail, so Init returns false only when SetHatchOptions finds no
            // infill HatchAlias. The name and layer keys read before that point stay changed.
            bool bSuccess = SetLayerKey(dataNode, "boundary", ref layerKeyAll);
            if (!bSuccess) return false;

            bSuccess = SetLayerKey(dataNode, "infill", ref hatchLayer);
            if (!bSuccess) return false;

            bSuccess = SetHatchOptions(dataNode);
            if (!bSuccess) return false;

            SetOptions(dataNode);

            return true;
        }
        
        /// <summary>
        /// Reads the infill Item's AcadHatchProps/HatchAlias, and its absence makes Init fail. With
        /// a ref attribute the text is the column name; otherwise it is the alias itself. The field
        /// not chosen keeps its current value.
        /// </summary>
        private bool SetHatchOptions(XmlNode dataNode)
        {
			string xpath = "child::Data/Item[@idStr='infill']/AcadHatchProps/HatchAlias";
			XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
			if (idStrNode != null)
			{	
				XmlAttributeCollection attColl = idStrNode.Attributes;
				XmlAttribute attr = attColl["ref"];
				if (attr != null)
				{
                    hatchAliasField = idStrNode.InnerText;
					hasDataBaseHatchAlias = true;
				}
				else
				{
                    hatchAlias = idStrNode.InnerText;
					hasDataBaseHatchAlias = false;
				}
			}
            else
                return false;

            return true;
        }

        /// <summary>
        /// A missing flip element, or any text other than "false" in any casing, gives true.
        /// Missing prompt elements keep the current prompts rather than clearing them.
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
        /// A clash needs both a table-supplied hatch and a format other than DBTYPE_WVARCHAR.
        /// Example: with hatchAliasField "HATCH", the call ("hatch", "DBTYPE_I4") returns false and
        /// ("Hatch", "DBTYPE_WVARCHAR") returns true. A literal alias never blocks a name.
        /// </summary>
        public override bool IsColumnNameValid(string newName, string format)
        {
            if (hasDataBaseHatchAlias)
            {
                string strHatchAlias = hatchAliasField.ToUpper();
                if (strHatchAlias == newName.ToUpper())
                {
                    if (format != "DBTYPE_WVARCHAR")
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Upper-casing both sides makes the match case-insensitive, and it counts only while the
        /// hatch comes from the table.
        /// </summary>
        public override bool IsUsingColumnName(string colName)
        {
            if (hasDataBaseHatchAlias)
            {
                string strHatchAlias = hatchAliasField.ToUpper();
                if (strHatchAlias == colName.ToUpper())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each column is skipped if either container already has it. The hatch column is added as
        /// DBTYPE_WVARCHAR only when in use; THICKNESS is added as DBTYPE_R8 in every case.
        /// </summary>
        public override void UpdateColumnMap(Autodesk.ADT.AecDtlDbLib.Data.ColumnDataContainer existingColumnInfo, Autodesk.ADT.AecDtlDbLib.Data.ColumnDataContainer newColumnInfo)
        {
            if (hasDataBaseHatchAlias)
            {
                if (!existingColumnInfo.ContainsKey(hatchAliasField) && !newColumnInfo.ContainsKey(hatchAliasField))
                    newColumnInfo.Add(new TableColumnInfo(hatchAliasField, "DBTYPE_WVARCHAR", true));
            }

            if (!existingColumnInfo.ContainsKey("THICKNESS") && !newColumnInfo.ContainsKey("THICKNESS"))
                newColumnInfo.Add(new TableColumnInfo("THICKNESS", "DBTYPE_R8", true));
         }

        /// <summary>
        /// Both labels come from resources. UpdateFragment replaces the Recipe's Label with
        /// ViewName, while the check-box label stays as loaded here.
        /// </summary>
        private void InsertTemplate(XmlDocumentFragment docFrag)
        {
            WizardStringResourceManager wizStringMgr = new WizardStringResourceManager();
            string sectionStr = wizStringMgr.GetString("Section");
            string hatchItemLabel = wizStringMgr.GetString("HatchItemLabel");

            string functionName;
            // Uses the same flag as GetComponentType, so the recipe function and the reported type
            // agree.
            if (isSurfaceTopType)
                functionName = "SurfaceTop";
            else
                functionName = "Surface";
        
            // Label must stay the Recipe's first child and idStr its first attribute, since
            // UpdateFragment and SetName read them by position. Controls comes before Data, so
            // Options, added later by UpdateOptions, ends up after Data.
            string contents =
                "<Recipe idStr='section'>" +
                "<Label>"+sectionStr+"</Label>" +
                "<Implementation>" +
                "<ObjectARX appnameAlias='AECRCPBASE' funcRcp='" + functionName + "'/>" +
                "</Implementation>"+
                "<Controls>" +
                "<CheckBox idStr='doHatch'>" +
                "<Label>"+hatchItemLabel+"</Label>" +
                "<Default>1</Default>" +
                "</CheckBox>" +
                "</Controls>" +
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
            // The template above puts idStr first among the attributes and Label first among the
            // children.
            XmlAttribute nameAttr = rootNode.Attributes[0];
            nameAttr.Value = ViewName;
            XmlNode labelNode = rootNode.FirstChild;
            labelNode.InnerText = ViewName;

            UpdateLayerKey(doc, docFrag, "boundary", layerKeyAll);
            // With an empty hatchLayer the infill Layer is removed, leaving an empty
            // AcadEntityProps; the hatch then goes into its own AcadHatchProps, appended after it.
            UpdateLayerKey(doc, docFrag, "infill", hatchLayer);
            UpdateHatch(doc, docFrag, "infill", hatchAliasField, hatchAlias, hasDataBaseHatchAlias);
            UpdateOptions(doc, docFrag);
        }
        
        /// <summary>
        /// VerifyPath creates every path before its lookup, so node is never null here and an empty
        /// prompt always takes the removal branch. Example: startPrompt "" and endPrompt "Pick end"
        /// leave Jig holding AllowXFlip, AllowYFlip and PromptEnd, with the flips as "true" or
        /// "false".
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
