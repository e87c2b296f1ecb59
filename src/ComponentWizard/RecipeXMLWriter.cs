/*
 * Base class for writers that turn one wizard component into a Recipe element of an XML document
 * and read one back. A subclass's Init reads a saved recipe node through the protected Set
 * helpers, which fill ref parameters from paths under Data/Item[@idStr=...]. Its Insert builds a
 * fragment and writes values into it through the Update helpers, each of which first calls
 * VerifyPath so the target element exists under the fragment's first child. An element carries a
 * ref attribute when its text names a database column rather than holding a literal, and the Set
 * helpers use that attribute to tell the two apart when reading. ViewName serves both directions:
 * SetName fills it, and subclasses write it into the recipe.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Autodesk.ADT.AecDtlDbLib.DB;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    public abstract class RecipeXMLWriter
    {

        /// <summary>
        /// Subclasses write this as both the Recipe idStr and its Label text, and SetName reads it
        /// back from the Label.
        /// </summary>
        private string viewName;
        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }
        private bool isDirty = false;
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
        public abstract void Insert(XmlDocument doc);
        public abstract RecipeXMLWriter CreateInstance();
        public abstract ComponentType GetComponentType();
        public abstract bool Init(XmlNode dataNode);
        /// <summary>
        /// IsColumnNameValid and IsUsingColumnName check a column name, and for the first a DBTYPE_
        /// format string, against the column a writer reads from; UpdateColumnMap adds the columns
        /// a writer needs that neither container holds yet.
        /// </summary>
        public abstract bool IsColumnNameValid(string newName, string format);
        public abstract void UpdateColumnMap(ColumnDataContainer existingColumnInfo, ColumnDataContainer newColumnInfo);
		public abstract bool IsUsingColumnName(string colName);		
        public abstract RecipeXMLWriter CloneMe();
        //
        // Constructors
        //
        public RecipeXMLWriter()
        {
            // This localized default stays until SetName or the ViewName setter replaces it.
            WizardStringResourceManager wizStringMgr = new WizardStringResourceManager();
            viewName = wizStringMgr.GetString( "ViewName" );
        }

        //
        // Methods
        //
        protected void SetName(XmlNode dataNode)
        {
            // Attributes[0] is read and then overwritten at once, so only the first child's text
            // ends up in viewName; in the recipes these writers build, that child is the Label. A
            // node without an attribute or a child makes this throw.
            XmlAttribute nameAttr = dataNode.Attributes[0];
            viewName = nameAttr.Value;
            XmlNode labelNode = dataNode.FirstChild;
            viewName = labelNode.InnerText;
        }

        /// <summary>
        /// Reads BlockName under the named Item's AcadBlockProps. If that element or its dwgLib
        /// attribute is missing, it returns false and sets nothing. With a ref attribute the text
        /// is a column name and goes to blockField with hasField true; otherwise it goes to block.
        /// Only one of block and blockField is written, so the other keeps the caller's value.
        /// </summary>
        protected bool SetBlockData(XmlNode dataNode, string nodeName, ref string blockLibLocation, ref bool remap, ref string blockField, ref string block, ref bool hasField)
		{
			string xpath = "child::Data/Item[@idStr='" + nodeName + "']/AcadBlockProps/BlockName";
			XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
            if (idStrNode != null)
			{
				XmlAttributeCollection attColl = idStrNode.Attributes;
				XmlAttribute attr = attColl["dwgLib"];
				if (attr != null)
                    blockLibLocation = attr.Value;				
				else
                    return false;

				attr = attColl["ref"];
				if (attr == null)
				{
					hasField = false;
					block = idStrNode.InnerText;
				}
				else
				{
					hasField = true;
					blockField = idStrNode.InnerText;
				}

				attr = attColl["remapLayers"];
				if (attr != null)
				{
					// The comparison ignores case, so "True" and "TRUE" turn remapping on; any
					// other text, or no attribute at all, turns it off.
					string val = attr.Value.ToLower();
					if(val == "true")
						remap = true;
					else
						remap = false;
				}
				else
					remap = false;
			}
			else
				return false;

            return true;
		}

        /// <summary>
        /// Copies the Layer text under the named Item's AcadEntityProps, and layerKey keeps its
        /// value when that element is absent. It returns true in every case, so the callers' checks
        /// on its result never stop them.
        /// </summary>
        protected bool SetLayerKey(XmlNode dataNode, string nodeName, ref string layerKey)
		{
			string xpath = "child::Data/Item[@idStr='" + nodeName + "']/AcadEntityProps/Layer";
			XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
			if (idStrNode != null)
			{	
				layerKey = idStrNode.InnerText;
			}
            return true;
		}

        /// <summary>
        /// With a ref attribute the Scale text is a column name and goes to field, leaving scale
        /// unchanged; without one it is parsed as the scale, leaving field unchanged. A missing
        /// Scale element gives a scale of 1.0.
        /// </summary>
        protected void SetScale(XmlNode dataNode, string nodeName, ref string field, ref double scale, ref bool hasField)
		{
			string xpath =  "child::Data/Item[@idStr='" + nodeName + "']/AcadBlockProps/Scale";
			XmlNode idStrNode = dataNode.SelectSingleNode(xpath);
			if (idStrNode != null)
			{	
				XmlAttributeCollection attColl = idStrNode.Attributes;
				if(attColl != null)
				{
					XmlAttribute attr = attColl["ref"];
					if (attr != null)
					{
						field = idStrNode.InnerText;
						hasField = true;
					}
					else
					{
						// The scale is read in the invariant form the writers use; double.Parse
						// throws on text that is not a number.
						scale = double.Parse(idStrNode.InnerText, CultureInfo.InvariantCulture);
						hasField = false;
					}
				}
				else
				{
					scale = double.Parse(idStrNode.InnerText, CultureInfo.InvariantCulture);
					hasField = false;
				}
			}
			else
			{
				scale = 1.0;
				hasField = false;
			}
        }

        protected bool VerifyPath(XmlDocument doc, XmlDocumentFragment docFrag, string xPath)
        {
            bool bSuccess = true;
            //Create path if needed
            XmlNode node = docFrag.FirstChild.SelectSingleNode(xPath);
            if (node == null)
            {
                char[] separators = { '/' };

                string[] nameSplit = xPath.Split(separators);
                XmlNode parentNode = docFrag.FirstChild;
                string xPathSearch = "//";
                for (int i = 2; i < nameSplit.Length; i++)
                {
                    if (i > 2)
                        xPathSearch = xPathSearch + '/' + nameSplit[i];
                    else
                        xPathSearch += nameSplit[i];
                    node = docFrag.FirstChild.SelectSingleNode(xPathSearch);
                    if (node == null)
                    {
                        // A step holding a predicate such as Item[@idStr='x'] creates the element
                        // with that attribute.
                        string[] step = nameSplit[i].Split('[', '=', ']');
                        // Example: "Item[@idStr='infill']" splits into "Item", "@idStr",
                        // "'infill'" and an empty last entry, giving an Item element with
                        // idStr="infill". A plain name yields one entry and no attribute.
                        XmlElement newNode = doc.CreateElement(step[0]);
                        if (step.Length > 1)
                            newNode.SetAttribute(step[1].TrimStart('@'), step[2].Trim('\''));
                        parentNode = parentNode.AppendChild(newNode);
                    }
                    else
                    {
                        parentNode = node;
                    }
                }
            }
            return bSuccess;
        }

        protected void UpdateLayerKey(XmlDocument doc, XmlDocumentFragment docFrag, string nodeName, string layerKey)
        {
            string xPath = "//Data/Item[@idStr='" + nodeName 
				+ "']/AcadEntityProps/Layer";

            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            // VerifyPath does not return the node, so it is selected again, and the lookup now
            // succeeds.
            XmlNode node = docFrag.FirstChild.SelectSingleNode(xPath);

			XmlAttribute refAttr = doc.CreateAttribute("ref");
            refAttr.Value = "layerKey";
            // The ref="layerKey" attribute is set before the emptiness check; an empty key then
            // drops the Layer node with it.
            node.Attributes.SetNamedItem(refAttr);

            if (layerKey.Length > 0)
            {
                node.InnerText = layerKey;
            }
            else //remove node
            {
                XmlNode parentNode = node.ParentNode;
                // Only the Layer node goes; a Linetype beside it stays.
                parentNode.RemoveChild(node);
            }
        }

        /// <summary>
        /// dwgLib and remapLayers are always set, while ref="dbTable" is added only when strValue
        /// is a column name. That ref is the marker SetBlockData checks to decide between
        /// blockField and block on reading.
        /// </summary>
        protected void UpdateBlock(XmlDocument doc, XmlDocumentFragment docFrag, string nodeName, string libLocation, string remapLayers, string strValue, bool hasField)
        {
            string xPath = "//Data/Item[@idStr='"
				+ nodeName + "']/AcadBlockProps/BlockName";

            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            XmlNode node;
            node = docFrag.FirstChild.SelectSingleNode(xPath);

			XmlAttribute libAttr = doc.CreateAttribute("dwgLib");
            libAttr.Value = libLocation;
            node.Attributes.SetNamedItem(libAttr);

			XmlAttribute remapAttr = doc.CreateAttribute("remapLayers");
            // The value is stored in lower case, and SetBlockData lowercases again before
            // comparing, so bool.ToString output such as "True" reads back as on.
            remapAttr.Value = remapLayers.ToLower();
            node.Attributes.SetNamedItem(remapAttr);

            if (hasField)
            {
                XmlAttribute refAttr = doc.CreateAttribute("ref");
                refAttr.Value = "dbTable";
                node.Attributes.SetNamedItem(refAttr);
            }
            node.InnerText = strValue;
        }

        /// <summary>
        /// Follows the same pattern as UpdateBlock for Scale: a column name with ref="dbTable", or
        /// the scale text as given. SetScale parses that text with the invariant culture, so it
        /// reads back only if formatted that way, e.g. "0.5" and not "0,5".
        /// </summary>
        protected void UpdateScale(XmlDocument doc, XmlDocumentFragment docFrag, string nodeName, string field, string scale, bool hasField)
        {
            string xPath = "//Data/Item[@idStr='" + nodeName 
				+ "']/AcadBlockProps/Scale";

            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            XmlNode node;
            node = docFrag.FirstChild.SelectSingleNode(xPath);

            if (hasField)
            {
                XmlAttribute refAttr = doc.CreateAttribute("ref");
                refAttr.Value = "dbTable";
                node.InnerText = field;
                node.Attributes.SetNamedItem(refAttr);
            }
            else
            {
                node.InnerText = scale;
            }
        }

        /// <summary>
        /// Linetype goes into the same AcadEntityProps as any Layer already there: the column name
        /// with ref="dbTable" when hasField is set, otherwise the literal alias.
        /// </summary>
        protected void UpdateLinetype(XmlDocument doc, XmlDocumentFragment docFrag, string nodeName, string field, string alias, bool hasField)
        {
            string xPath = "//Data/Item[@idStr='" + nodeName 
				+ "']/AcadEntityProps/Linetype";

            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            XmlNode node;
            node = docFrag.FirstChild.SelectSingleNode(xPath);

            if (hasField)
            {
                XmlAttribute refAttr = doc.CreateAttribute("ref");
                refAttr.Value = "dbTable";
                node.InnerText = field;
                node.Attributes.SetNamedItem(refAttr);
            }
            else
            {
                node.InnerText = alias;
            }
        }

        /// <summary>
        /// Works like UpdateLinetype, but writes HatchAlias under AcadHatchProps, an element
        /// separate from AcadEntityProps.
        /// </summary>
        protected void UpdateHatch(XmlDocument doc, XmlDocumentFragment docFrag, string nodeName, string field, string alias, bool hasField)
        {
            string xPath = "//Data/Item[@idStr='" + nodeName 
				+ "']/AcadHatchProps/HatchAlias";

            bool bSuccess = VerifyPath(doc, docFrag, xPath);
            XmlNode node;
            node = docFrag.FirstChild.SelectSingleNode(xPath);

            if (hasField)
            {
                XmlAttribute refAttr = doc.CreateAttribute("ref");
                refAttr.Value = "dbTable";
                node.InnerText = field;
                node.Attributes.SetNamedItem(refAttr);
            }
            else
            {
                node.InnerText = alias;
            }
        }
    }
}
