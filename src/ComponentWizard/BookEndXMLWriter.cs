/*
 * Converts a bookend recipe, made of a start block, a repeated block and an end block, between its
 * XML data node and the wizard's editable settings. Init reads a data node into fields: first, for
 * each block, the source, layer key and scale through SetBlockData, SetLayerKey and SetScale, then
 * the jig and packaging options in SetOptions. The wizard edits those fields through the
 * properties. Insert writes them back by building a Recipe template fragment, filling it in
 * UpdateFragment and UpdateOptions, and appending it to the document root. IsColumnNameValid,
 * IsUsingColumnName and UpdateColumnMap tell the data-table side which columns the block, scale
 * and width settings use and what type each column must have. Widths and gap spacing are written
 * and parsed in the invariant culture, so saved numbers read back the same under any locale.
 */
using System;
using System.Globalization;
using System.Data;
using System.Xml;
using System.Xml.XPath;

using Autodesk.ADT.AecDtlDbLib.Util;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
  /// <summary>
  /// Holds one bookend recipe as plain fields. The start, repeat and end blocks each have the same
  /// set of settings: block or column name, layer key, scale and width. Library location, layer
  /// remapping, the recipe-wide layer key and the options apply to the whole recipe.
  /// </summary>
  public class BookEndXMLWriter: RecipeXMLWriter, ICloneable, IBlockLibLocation
  {
    #region Constructors

    /// <summary>
    /// Fills every block, scale and width column name with a default from the wizard's string
    /// resources. A new writer therefore has column names to offer before Init or SetOptions
    /// replaces them from a data node.
    /// </summary>
    public BookEndXMLWriter()
    {
        WizardStringResourceManager wizStrResMgr = new WizardStringResourceManager();
        // Get the column names
        startBlockField = wizStrResMgr.GetString("StartBlockField");
        startBlockScaleField = wizStrResMgr.GetString("StartScaleField");
        startBlockWidthField = wizStrResMgr.GetString("StartWidthField");
        repeatBlockField = wizStrResMgr.GetString("RepeatBlockField");
        repeatBlockScaleField = wizStrResMgr.GetString("RepeatScaleField");
        repeatBlockWidthField = wizStrResMgr.GetString("RepeatWidthField");
        endBlockField = wizStrResMgr.GetString("EndBlockField");
        endBlockScaleField = wizStrResMgr.GetString("EndScaleField");
        endBlockWidthField = wizStrResMgr.GetString("EndWidthField");
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Returns a fresh writer with resource-default column names and field defaults. CloneMe, by
    /// contrast, copies this writer's current settings.
    /// </summary>
    public override RecipeXMLWriter CreateInstance()
    {
      return new BookEndXMLWriter();
    }

    /// <summary>
    /// Copies through Clone. Every field this class declares is a bool, a double or an immutable
    /// string, so changing a field on the copy leaves this instance's fields unchanged.
    /// </summary>
    public override RecipeXMLWriter CloneMe()
    {
      BookEndXMLWriter clone = (BookEndXMLWriter)this.Clone();
      return clone;
    }

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    public override ComponentType GetComponentType()
    {
      return ComponentType.BookEnd;
    }

    /// <summary>
    /// The order matters. InsertTemplate must fill the empty fragment first, because UpdateFragment
    /// navigates from the fragment's first child into its Label and Data items. The filled content
    /// is appended under doc.DocumentElement, so the document must already have a root element.
    /// </summary>
    public override void Insert(XmlDocument doc)
    {
      XmlDocumentFragment docFrag = doc.CreateDocumentFragment();
      InsertTemplate(docFrag);
      UpdateFragment(doc, docFrag);

      // Insert the derived code into the doc
      doc.DocumentElement.AppendChild(docFrag);
    }

    /// <summary>
    /// Loads this writer from a recipe data node one block at a time, in the order start, repeat,
    /// end, then reads the recipe-wide 'block' layer key and the options. It returns false at the
    /// first failing block-data or layer-key step, and fields changed by earlier steps keep their
    /// new values. SetOptions runs only when every earlier step passed.
    /// </summary>
    public override bool Init(XmlNode dataNode)
    {

        // All three SetBlockData calls below receive the same blockLibLocation and remapLayers
        // fields by reference. The three blocks therefore share one library location and one remap
        // flag, holding whatever the last call leaves in them.
        SetName(dataNode);

        // Initialize start block stuff
        if (!SetBlockData(dataNode, "blockStart", ref blockLibLocation, ref remapLayers, ref startBlockField, ref startBlock, ref hasStartBlockField))
            return false;

        if (!SetLayerKey(dataNode, "blockStart", ref startBlockLayerKey))
            return false;
        // SetScale is called without a result check, so nothing about scale can make Init return
        // false.
        SetScale(dataNode, "blockStart", ref startBlockScaleField, ref startBlockScale,ref hasStartBlockScaleField);

        //Initialize repeat block
        if (!SetBlockData(dataNode, "blockRepeat", ref blockLibLocation, ref remapLayers, ref repeatBlockField, ref repeatBlock, ref hasRepeatBlockField))
            return false;

        if (!SetLayerKey(dataNode, "blockRepeat", ref repeatBlockLayerKey))
            return false;
        SetScale(dataNode, "blockRepeat", ref repeatBlockScaleField, ref repeatBlockScale, ref hasRepeatBlockScaleField);

        //Initialize end block stuff
        if (!SetBlockData(dataNode, "blockEnd", ref blockLibLocation, ref remapLayers, ref endBlockField, ref endBlock, ref hasEndBlockField))
            return false;

        if (!SetLayerKey(dataNode, "blockEnd", ref endBlockLayerKey))
            return false;
        SetScale(dataNode, "blockEnd", ref endBlockScaleField, ref endBlockScale, ref hasEndBlockScaleField);

        // Initialize Layer Remap Key stuff
        if (!SetLayerKey(dataNode, "block", ref layerKeyAll))
          return false;


        // Initialize Options
        SetOptions(dataNode);

        return true;
    }

    /// <summary>
    /// Rejects a name that matches, ignoring case, a column this recipe uses when the format
    /// differs from what that use needs. Block-name columns must be DBTYPE_WVARCHAR, and scale or
    /// width columns must be DBTYPE_R8. A name that no setting uses is accepted with any format.
    /// For example, with hasStartBlockScaleField true and startBlockScaleField "Scale", ("SCALE",
    /// "DBTYPE_WVARCHAR") returns false and ("SCALE", "DBTYPE_R8") returns true.
    /// </summary>
    public override bool IsColumnNameValid(string newName, string format)
    {
        if (hasStartBlockField && startBlockField.ToUpper() == newName.ToUpper() && format != "DBTYPE_WVARCHAR")
        {
            return false;
        }
        if (hasStartBlockScaleField && startBlockScaleField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        // Width columns are gated by their width type rather than a has-field flag. A width column
        // name left over from a "Db" setting stops counting once the type becomes "Ext" or empty.
        if (startBlockWidthType == "Db" && startBlockWidthField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        if (hasRepeatBlockField && repeatBlockField.ToUpper() == newName.ToUpper() && format != "DBTYPE_WVARCHAR")
        {
            return false;
        }
        if (hasRepeatBlockScaleField && repeatBlockScaleField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        if (repeatBlockWidthType == "Db" &&  repeatBlockWidthField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        if (hasEndBlockField && endBlockField.ToUpper() == newName.ToUpper() && format != "DBTYPE_WVARCHAR")
        {
            return false;
        }
        if (hasEndBlockScaleField && endBlockScaleField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        if (endBlockWidthType=="Db" && endBlockWidthField.ToUpper() == newName.ToUpper() && format != "DBTYPE_R8")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tells, ignoring case, whether any block setting, scale setting or "Db" width setting refers
    /// to colName. It uses the same conditions as IsColumnNameValid but checks no type, and the
    /// first match returns true.
    /// </summary>
    public override bool IsUsingColumnName(string colName)
    {
        if (hasStartBlockField && startBlockField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (hasStartBlockScaleField && startBlockScaleField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (startBlockWidthType == "Db" && startBlockWidthField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (hasRepeatBlockField && repeatBlockField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (hasRepeatBlockScaleField && repeatBlockScaleField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (repeatBlockWidthType == "Db" && repeatBlockWidthField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (hasEndBlockField && endBlockField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (hasEndBlockScaleField && endBlockScaleField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        if (endBlockWidthType == "Db" && endBlockWidthField.ToUpper() == colName.ToUpper())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds each column this recipe uses to newColumnInfo with the type it needs: DBTYPE_WVARCHAR
    /// for block names and DBTYPE_R8 for scale and width values. Unlike the two methods above, the
    /// lookups pass the stored name unchanged to ContainsKey instead of comparing upper-cased text.
    /// </summary>
    public override void UpdateColumnMap(ColumnDataContainer existingColumnInfo, ColumnDataContainer newColumnInfo)
    {
        //If we can find it in the table, do nothing. Otherwise, add it to the map.
        // We need two checks on the new column data container: this is because it gets updated when we are filling the
        // dropdowns. So this check guarantees that it doesn't add it to the map if it has already been removed from the
        // dropdowns.
        if (hasStartBlockField && !existingColumnInfo.ContainsKey(startBlockField) && !newColumnInfo.ContainsKey(startBlockField))
        {
            newColumnInfo.Add(new TableColumnInfo(startBlockField, "DBTYPE_WVARCHAR", true));
        }
        if (hasStartBlockScaleField && !existingColumnInfo.ContainsKey(startBlockScaleField) && !newColumnInfo.ContainsKey(startBlockScaleField))
        {
            newColumnInfo.Add(new TableColumnInfo(startBlockScaleField, "DBTYPE_R8", true));
        }
        // A width column is added only while its width type is "Db". A fixed width or an extent
        // width needs no column.
        if (startBlockWidthType=="Db"&&!existingColumnInfo.ContainsKey(startBlockWidthField) && !newColumnInfo.ContainsKey(startBlockWidthField))
        {
            newColumnInfo.Add(new TableColumnInfo(startBlockWidthField, "DBTYPE_R8", true));
        }
        if (hasRepeatBlockField && !existingColumnInfo.ContainsKey(repeatBlockField) && !newColumnInfo.ContainsKey(repeatBlockField))
        {
            newColumnInfo.Add(new TableColumnInfo(repeatBlockField, "DBTYPE_WVARCHAR", true));
        }
        if (hasRepeatBlockScaleField && !existingColumnInfo.ContainsKey(repeatBlockScaleField) && !newColumnInfo.ContainsKey(repeatBlockScaleField))
        {
            newColumnInfo.Add(new TableColumnInfo(repeatBlockScaleField, "DBTYPE_R8", true));
        }
        if (repeatBlockWidthType=="Db" &&!existingColumnInfo.ContainsKey(repeatBlockWidthField) && !newColumnInfo.ContainsKey(repeatBlockWidthField))
        {
            newColumnInfo.Add(new TableColumnInfo(repeatBlockWidthField, "DBTYPE_R8", true));
        }
        if (hasEndBlockField && !existingColumnInfo.ContainsKey(endBlockField) && !newColumnInfo.ContainsKey(endBlockField))
        {
            newColumnInfo.Add(new TableColumnInfo(endBlockField, "DBTYPE_WVARCHAR", true));
        }
        if (hasEndBlockScaleField && !existingColumnInfo.ContainsKey(endBlockScaleField) && !newColumnInfo.ContainsKey(endBlockScaleField))
        {
            newColumnInfo.Add(new TableColumnInfo(endBlockScaleField, "DBTYPE_R8", true));
        }
        if (endBlockWidthType=="Db" && !existingColumnInfo.ContainsKey(endBlockWidthField) && !newColumnInfo.ContainsKey(endBlockWidthField))
        {
            newColumnInfo.Add(new TableColumnInfo(endBlockWidthField, "DBTYPE_R8", true));
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// One library location shared by all three blocks. Init passes it by reference to each
    /// SetBlockData call, and UpdateFragment writes the same value into each block item.
    /// </summary>
    string blockLibLocation = string.Empty;
    /// <summary>
    /// A single layer-remap flag for all three blocks. UpdateFragment passes it to UpdateBlock as
    /// bool.ToString(), that is "True" or "False", not the lowercase text UpdateOptions writes for
    /// the options.
    /// </summary>
    bool remapLayers = true;
    /// <summary>
    /// Layer key for the recipe-wide 'block' data item, kept separate from the three per-block
    /// keys.
    /// </summary>
    string layerKeyAll = string.Empty;

    //Jig options
    bool hasStartBlockField = true;                  // True/False - tells us whether block depends on data
    string startBlock = string.Empty;                 // Path to block library - only filled in if value is taken from boolean
    /// <summary>
    /// Column that names the start block when hasStartBlockField is true. UpdateFragment writes
    /// this instead of startBlock in that case.
    /// </summary>
    string startBlockField;
    string startBlockLayerKey = string.Empty;
    /// <summary>
    /// Decides whether startBlockScaleField counts as a used column in the column checks, and is
    /// passed to UpdateScale together with both the field name and the fixed scale.
    /// </summary>
    bool hasStartBlockScaleField;
    string startBlockScaleField = string.Empty;       // Fieldname in start block table into which to insert scale data
    double startBlockScale = 1.0;                  // Value passed in if scale specified
    string startBlockWidthType = "Ext";        //"Ext" if from AutoCAD; "Db" if from table; "" if from function
    /// <summary>
    /// Meaningful only while startBlockWidthType is "Db". SetOptions fills it from the WidthStart
    /// element's text when that element has a ref attribute.
    /// </summary>
    string startBlockWidthField = string.Empty;       // Width of block from table
    /// <summary>
    /// Used only when startBlockWidthType is empty. SetOptions leaves it unchanged for "Ext" and
    /// "Db".
    /// </summary>
    double startBlockWidth = 1.0;                  // Width passed in

    bool hasRepeatBlockField = true;                 // True/False - tells us whether block depends on data
    string repeatBlock = string.Empty;                // Path to block library - only filled in if value is taken from boolean
    /// <summary>
    /// Column naming the repeated block when hasRepeatBlockField is true; the constructor gives it
    /// a resource default.
    /// </summary>
    string repeatBlockField;
    string repeatBlockLayerKey = string.Empty;
    bool hasRepeatBlockScaleField;
    string repeatBlockScaleField = string.Empty;      // Fieldname in repeat block table into which to insert scale data
    double repeatBlockScale = 1.0;                 // Value passed in if scale specified
    string repeatBlockWidthType = "Ext";       //"Ext" if from AutoCAD; "Db" if from table; "" if from function
    string repeatBlockWidthField;
    double repeatBlockWidth = 1.0;                 // Width passed in
    /// <summary>
    /// Has no column form, unlike the widths. SetOptions changes it only when a GapSpacing element
    /// is present, so a new writer keeps 0.
    /// </summary>
    double gapSpacing;

    bool hasEndBlockField = true;                    // True/False - tells us whether block depends on data
    string endBlock = string.Empty;                   // Path to block library - only filled in if value is taken from boolean
    /// <summary>
    /// Column naming the end block when hasEndBlockField is true; the constructor gives it a
    /// resource default.
    /// </summary>
    string endBlockField;
    string endBlockLayerKey = string.Empty;
    bool hasEndBlockScaleField;
    string endBlockScaleField = string.Empty;         // Fieldname in end block table into which to insert scale data
    double endBlockScale = 1.0;                    // Value passed in if scale specified
    string endBlockWidthType = "Ext";              //"Ext" if from AutoCAD; "Db" if from table; "" if from function
    string endBlockWidthField;
    double endBlockWidth = 1.0;                    // Width passed in

    bool isBlockOrientedX = true;
    bool isJigOrientedX = true;
    /// <summary>
    /// Empty prompts are left out of the written XML. On reading, a missing prompt element leaves
    /// the field unchanged.
    /// </summary>
    string startPrompt = string.Empty;
    string endPrompt = string.Empty;
    /// <summary>
    /// Some of these initializers differ from the SetOptions defaults. blockAll, displayCount,
    /// allowXFlip and allowYFlip start false here, but SetOptions sets each to true when its
    /// element is missing.
    /// </summary>
    bool blockAll = false;
    bool displayCount = false;
    bool allowXFlip = false;
    bool allowYFlip = false;
    string countPrompt = string.Empty;

    /// <summary>
    /// Setting this changes the library location for all three blocks at once.
    /// </summary>
    public string BlockLibLocation
    {
      get { return blockLibLocation; }
      set { blockLibLocation = value; }
    }

    public bool RemapLayers
    {
      get { return remapLayers; }
      set { remapLayers = value; }
    }

    public string LayerKeyAll
    {
      get { return layerKeyAll; }
      set { layerKeyAll = value; }
    }

    public bool BlockAll
    {
      get { return blockAll; }
      set { blockAll = value; }
    }

    public bool HasStartBlockField
    {
      get { return hasStartBlockField; }
      set { hasStartBlockField = value; }
    }

    public string StartBlock
    {
      get { return startBlock; }
      set { startBlock = value; }
    }

    public string StartBlockField
    {
      get { return startBlockField; }
      set { startBlockField = value; }
    }

    public string StartBlockLayerKey
    {
      get { return startBlockLayerKey; }
      set { startBlockLayerKey = value; }
    }

    public bool HasStartBlockScaleField
    {
      get { return hasStartBlockScaleField; }
      set { hasStartBlockScaleField = value; }
    }

    public string StartBlockScaleField
    {
      get { return startBlockScaleField; }
      set { startBlockScaleField = value; }
    }

    public double StartBlockScale
    {
      get { return startBlockScale; }
      set { startBlockScale = value; }
    }

    /// <summary>
    /// Expected values are "Ext", "Db" or empty. UpdateOptions treats any other text like empty and
    /// writes StartBlockWidth as a number.
    /// </summary>
    public string StartBlockWidthType
    {
      get { return startBlockWidthType; }
      set { startBlockWidthType = value; }
    }

    public string StartBlockWidthField
    {
      get { return startBlockWidthField; }
      set { startBlockWidthField = value; }
    }

    public double StartBlockWidth
    {
      get { return startBlockWidth; }
      set { startBlockWidth = value; }
    }

    public bool HasRepeatBlockField
    {
      get { return hasRepeatBlockField; }
      set { hasRepeatBlockField = value; }
    }

    public string RepeatBlock
    {
      get { return repeatBlock; }
      set { repeatBlock = value; }
    }

    public string RepeatBlockField
    {
      get { return repeatBlockField; }
      set { repeatBlockField = value; }
    }

    public string RepeatBlockLayerKey
    {
      get { return repeatBlockLayerKey; }
      set { repeatBlockLayerKey = value; }
    }

    public bool HasRepeatBlockScaleField
    {
      get { return hasRepeatBlockScaleField; }
      set { hasRepeatBlockScaleField = value; }
    }

    public string RepeatBlockScaleField
    {
      get { return repeatBlockScaleField; }
      set { repeatBlockScaleField = value; }
    }

    public double RepeatBlockScale
    {
      get { return repeatBlockScale; }
      set { repeatBlockScale = value; }
    }

    /// <summary>
    /// Same three values as StartBlockWidthType, applied to the WidthRepeat element.
    /// </summary>
    public string RepeatBlockWidthType
    {
      get { return repeatBlockWidthType; }
      set { repeatBlockWidthType = value; }
    }

    public string RepeatBlockWidthField
    {
      get { return repeatBlockWidthField; }
      set { repeatBlockWidthField = value; }
    }

    public double RepeatBlockWidth
    {
      get { return repeatBlockWidth; }
      set { repeatBlockWidth = value; }
    }

    /// <summary>
    /// UpdateOptions reads gap spacing through this property and writes it in the invariant
    /// culture, so 2.5 is saved as "2.5" under any locale.
    /// </summary>
    public double GapSpacing
    {
      get { return gapSpacing; }
      set { gapSpacing = value; }
    }

    public bool HasEndBlockField
    {
      get { return hasEndBlockField; }
      set { hasEndBlockField = value; }
    }

    public string EndBlock
    {
      get { return endBlock; }
      set { endBlock = value; }
    }

    public string EndBlockField
    {
      get { return endBlockField; }
      set { endBlockField = value; }
    }

    public string EndBlockLayerKey
    {
      get { return endBlockLayerKey; }
      set { endBlockLayerKey = value; }
    }

    public bool HasEndBlockScaleField
    {
      get { return hasEndBlockScaleField; }
      set { hasEndBlockScaleField = value; }
    }

    public string EndBlockScaleField
    {
      get { return endBlockScaleField; }
      set { endBlockScaleField = value; }
    }

    public double EndBlockScale
    {
      get { return endBlockScale; }
      set { endBlockScale = value; }
    }

    /// <summary>
    /// Same three values as StartBlockWidthType, applied to the WidthEnd element.
    /// </summary>
    public string EndBlockWidthType
    {
      get { return endBlockWidthType; }
      set { endBlockWidthType = value; }
    }

    public string EndBlockWidthField
    {
      get { return endBlockWidthField; }
      set { endBlockWidthField = value; }
    }

    public double EndBlockWidth
    {
      get { return endBlockWidth; }
      set { endBlockWidth = value; }
    }

    public bool IsBlockOrientedX
    {
      get { return isBlockOrientedX; }
      set { isBlockOrientedX = value; }
    }

    public bool IsJigOrientedX
    {
      get { return isJigOrientedX; }
      set { isJigOrientedX = value; }
    }

    public string StartPrompt
    {
      get { return startPrompt; }
      set { startPrompt = value; }
    }

    public string EndPrompt
    {
      get { return endPrompt; }
      set { endPrompt = value; }
    }

    public bool DisplayCount
    {
      get { return displayCount; }
      set { displayCount = value; }
    }

    public string CountPrompt
    {
      get { return countPrompt; }
      set { countPrompt = value; }
    }

    public bool AllowXFlip
    {
      get { return allowXFlip; }
      set { allowXFlip = value; }
    }

    public bool AllowYFlip
    {
      get { return allowYFlip; }
      set { allowYFlip = value; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Reads the optional Options children of dataNode into fields. A width takes one of three
    /// forms: a missing element means "Ext", an element with a ref attribute names a table column
    /// and means "Db", and any other element holds a number and means an empty type. Yes/no options
    /// are true unless their text is "false" in any case, and each defaults to true when its
    /// element is missing. Gap spacing and the prompts change only when their element exists.
    /// </summary>
    private void SetOptions(XmlNode dataNode)
    {
        //startWidth
        string xpath = "child::Options/JigEnt/WidthStart";
        XmlNode node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
          startBlockWidthType = "Ext";
        }
        else
        {
            // type of data?
            XmlAttributeCollection attribs = node.Attributes;
            if (attribs != null)
            {
                XmlAttribute labelAttrib = attribs["ref"];
                // Only the presence of ref is checked, not its value, so any value marks a column
                // width.
                if (labelAttrib != null)
                {
                    // The element text is taken as the column name, and startBlockWidth keeps its
                    // previous value.
                    startBlockWidthField = node.InnerText;
                    startBlockWidthType = "Db";
                }
                else
                {
                    // Widths are read in the invariant form the writer uses; Double.Parse throws
                    // on text that is not a number.
                    startBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    startBlockWidthType = string.Empty;
                }
            }
            else
            {
                // An element without an attributes collection is read as a plain number, the same
                // as one without ref.
                startBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                startBlockWidthType = string.Empty;
            }
        }

        //repeatWidth
        xpath = "child::Options/JigEnt/WidthRepeat";
        // The repeat and end widths follow the same three-way rule as the start width, each
        // setting only its own type and field.
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
          repeatBlockWidthType = "Ext";
        }
        else
        {
            // type of data?
            XmlAttributeCollection attribs = node.Attributes;
            if (attribs != null)
            {
                XmlAttribute labelAttrib = attribs["ref"];
                if (labelAttrib != null)
                {
                    repeatBlockWidthField = node.InnerText;
                    repeatBlockWidthType = "Db";
                }
                else
                {
                    repeatBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    repeatBlockWidthType = string.Empty;
                }
            }
            else
            {
                repeatBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                repeatBlockWidthType = string.Empty;
            }
        }

        //endWidth
        xpath = "child::Options/JigEnt/WidthEnd";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
          endBlockWidthType = "Ext";
        }
        else
        {
            // type of data?
            XmlAttributeCollection attribs = node.Attributes;
            if (attribs != null)
            {
                XmlAttribute labelAttrib = attribs["ref"];
                if (labelAttrib != null)
                {
                    endBlockWidthField = node.InnerText;
                    endBlockWidthType = "Db";
                }
                else
                {
                    endBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    endBlockWidthType = string.Empty;
                }
            }
            else
            {
                endBlockWidth = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);
                endBlockWidthType = string.Empty;
            }
        }

        //package all
        xpath = "child::Options/RcpFunc/PackageAsBlock";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            blockAll = true;
        }
        else
        {
            // Only a case-insensitive "false" turns the option off, so "False" gives false while
            // empty text or "no" gives true.
            if (node.InnerText.ToLower() == "false")
            {
                blockAll = false;
            }
            else
            {
                blockAll = true;
            }
        }

        //isOrientedX
        xpath = "child::Options/JigEnt/IsOrientedX";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            isBlockOrientedX = true;
        }
        else
        {
            if (node.InnerText.ToLower() == "false")
            {
                isBlockOrientedX = false;
            }
            else
            {
                isBlockOrientedX = true;
            }
        }

        // Gap
        xpath = "child::Options/JigEnt/GapSpacing";
        node = dataNode.SelectSingleNode(xpath);
        // Text that is present but not a number makes Double.Parse throw. Init then ends with that
        // exception instead of returning false, and the options read after this point keep their
        // old values.
        if (node != null) gapSpacing = Double.Parse(node.InnerText, CultureInfo.InvariantCulture);

        //isJigOrientedX
        xpath = "child::Options/Jig/IsOrientedX";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            isJigOrientedX = true;
        }
        else
        {
            if (node.InnerText.ToLower() == "false")
            {
                isJigOrientedX = false;
            }
            else
            {
                isJigOrientedX = true;
            }
        }

        //allowXFlip
        xpath = "child::Options/Jig/AllowXFlip";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            // AllowXFlip and AllowYFlip are read from Jig, not JigEnt, as is the jig's IsOrientedX
            // above.
            allowXFlip = true;
        }
        else
        {
            if (node.InnerText.ToLower() == "false")
            {
                allowXFlip = false;
            }
            else
            {
                allowXFlip = true;
            }
        }
        //allowYFlip
        xpath = "child::Options/Jig/AllowYFlip";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            allowYFlip = true;
        }
        else
        {
            if (node.InnerText.ToLower() == "false")
            {
                allowYFlip = false;
            }
            else
            {
                allowYFlip = true;
            }
        }
        // displayCount
        xpath = "child::Options/Jig/AllowCount";
        node = dataNode.SelectSingleNode(xpath);
        if (node == null)
        {
            displayCount = true;    //default is true
        }
        else
        {
            if (node.InnerText.ToLower() == "false")
            {
                displayCount = false;
            }
            else
            {
                displayCount = true;
            }
        }
        //countPrompt
        xpath = "child::Options/Jig/PromptCount";
        node = dataNode.SelectSingleNode(xpath);
        // A present but empty prompt element sets its prompt to the empty string, and an absent
        // one leaves the prompt as it was.
        if (node != null) countPrompt = node.InnerText;
    //startPrompt
        xpath = "child::Options/Jig/PromptStart";
        node = dataNode.SelectSingleNode(xpath);
        if (node != null) startPrompt = node.InnerText;

        //endPrompt
        xpath = "child::Options/Jig/PromptEnd";
        node = dataNode.SelectSingleNode(xpath);
        if (node != null) endPrompt = node.InnerText;

    }

    /// <summary>
    /// Replaces the fragment's content with a Recipe skeleton: a Label holding the "Section"
    /// resource text, the ObjectARX implementation entry, and empty Data items for blockStart,
    /// blockRepeat, blockEnd and the recipe-wide block. UpdateFragment later overwrites the Label
    /// and the idStr attribute with ViewName.
    /// </summary>
    private void InsertTemplate(XmlDocumentFragment docFrag)
    {
        WizardStringResourceManager wizardResourceManager = new WizardStringResourceManager();
        string bookEndSection = wizardResourceManager.GetString("Section");
        docFrag.InnerXml = "<Recipe idStr='section'><Label>" + bookEndSection + "</Label>" +
        "<Implementation><ObjectARX appnameAlias='AECRCPBASE' funcRcp='Bookends'/></Implementation>" +
        "<Data><Item idStr='blockStart'></Item>" +
        "<Item idStr='blockRepeat'></Item>" +
        "<Item idStr='blockEnd'></Item>" +
        "<Item idStr='block'></Item>" +
        "</Data></Recipe>";
    }

    //Update the main node
    private void UpdateFragment(XmlDocument doc, XmlDocumentFragment docFrag)
    {
        // The first child is the Recipe element and attribute 0 is its idStr, both placed there by
        // InsertTemplate. Reordering the template's attributes or elements would send these writes
        // to the wrong place.
        XmlNode node = docFrag.FirstChild;
        XmlAttribute attrib = node.Attributes[0];
        attrib.Value = this.ViewName;

        // Label is the Recipe's first child, so this replaces the resource text with ViewName.
        XmlNode nameNode = node.FirstChild;
        nameNode.InnerText = this.ViewName;

        // For each block the input is the column name when the block comes from data and the fixed
        // block otherwise, and the matching has-field flag is passed with it.
        string inputSource;
        //Start block
        if (hasStartBlockField)
        {
            inputSource = startBlockField;
        }
        else
        {
            inputSource = startBlock;
        }
        UpdateBlock(doc, docFrag, "blockStart", blockLibLocation, remapLayers.ToString(), inputSource, hasStartBlockField);
        // The scale is formatted in the invariant culture, so 0.5 is written as "0.5" even where a
        // comma is the decimal separator.
        UpdateScale(doc, docFrag, "blockStart", startBlockScaleField, startBlockScale.ToString(CultureInfo.InvariantCulture),hasStartBlockScaleField);
        UpdateLayerKey(doc, docFrag, "blockStart", startBlockLayerKey);

        //Repeat block
        if (hasRepeatBlockField)
        {
            inputSource = repeatBlockField;
        }
        else
        {
            inputSource = repeatBlock;
        }
        UpdateBlock(doc, docFrag, "blockRepeat", blockLibLocation, remapLayers.ToString(), inputSource, hasRepeatBlockField);
        UpdateScale(doc, docFrag, "blockRepeat", repeatBlockScaleField, repeatBlockScale.ToString(CultureInfo.InvariantCulture), hasRepeatBlockScaleField);
        UpdateLayerKey(doc, docFrag, "blockRepeat", repeatBlockLayerKey);

        //End block
        if (hasEndBlockField)
        {
            inputSource = endBlockField;
        }
        else
        {
            inputSource = endBlock;
        }
        UpdateBlock(doc, docFrag, "blockEnd", blockLibLocation, remapLayers.ToString(), inputSource, hasEndBlockField);
        UpdateScale(doc, docFrag, "blockEnd", endBlockScaleField, endBlockScale.ToString(CultureInfo.InvariantCulture), hasEndBlockScaleField);
        UpdateLayerKey(doc, docFrag, "blockEnd", endBlockLayerKey);

        // The recipe-wide layer key goes into the 'block' item after the three per-block items are
        // done.
        UpdateLayerKey(doc, docFrag, "block", layerKeyAll);


        // Options come last, once every Data item has been filled.
        UpdateOptions(doc, docFrag);
   }

    /// <summary>
    /// Writes the option fields into the fragment in the form SetOptions reads, so a fresh writer
    /// that reads the result gets the same option values back. For each path, VerifyPath is called
    /// first and its result is ignored. The node then found is dereferenced without a null check
    /// for the width and yes/no options, so those rely on the element existing by then.
    /// </summary>
    private void UpdateOptions(XmlDocument doc, XmlDocumentFragment docFrag)
    {
        //Start width
        string xpath = "//Options/JigEnt/WidthStart";
        bool pathExists = VerifyPath(doc, docFrag, xpath);
        XmlNode node = docFrag.FirstChild.SelectSingleNode(xpath);
        // An extent width is stored as no element at all, which SetOptions reads back as "Ext".
        if (startBlockWidthType == "Ext")
        {
            // Element goes away
            XmlNode parent = node.ParentNode;
            parent.RemoveChild(node);
        }
        else if (startBlockWidthType == "Db")
        {
            // Create the attribute
            XmlNode attrib = doc.CreateNode(XmlNodeType.Attribute, "ref", string.Empty);
            // Only the attribute's presence is read back. All three width branches write this same
            // value.
            attrib.Value = "dbTable";

            node.InnerText = startBlockWidthField;
            node.Attributes.SetNamedItem(attrib);
        }
        else
        {
            //Don't need to create an attribute since there is no data type attribute and there
            //is no default
            node.InnerText = startBlockWidth.ToString(CultureInfo.InvariantCulture);
        }

        //Repeat Width
        xpath = "//Options/JigEnt/WidthRepeat";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        // Same three-way rule as the start width: remove the element for "Ext", write the column
        // with ref for "Db", otherwise write the number.
        if (repeatBlockWidthType == "Ext")
        {
            // Element goes away
            XmlNode parent = node.ParentNode;
            parent.RemoveChild(node);
        }
        else if (repeatBlockWidthType == "Db")
        {
            // Create the attribute
            XmlNode attrib = doc.CreateNode(XmlNodeType.Attribute, "ref", string.Empty);
            attrib.Value = "dbTable";

            node.InnerText = repeatBlockWidthField;
            node.Attributes.SetNamedItem(attrib);
        }
        else
        {
            //Don't need to create an attribute since there is no data type attribute and there
            //is no default
            node.InnerText = repeatBlockWidth.ToString(CultureInfo.InvariantCulture);
        }

        //End Width
        xpath = "//Options/JigEnt/WidthEnd";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        // Same three-way rule again, for the end width.
        if (endBlockWidthType == "Ext")
        {
            // Element goes away
            XmlNode parent = node.ParentNode;
            parent.RemoveChild(node);
        }
        else if (endBlockWidthType == "Db")
        {
            // Create the attribute
            XmlNode attrib = doc.CreateNode(XmlNodeType.Attribute, "ref", string.Empty);
            attrib.Value = "dbTable";

            node.InnerText = endBlockWidthField;
            node.Attributes.SetNamedItem(attrib);
        }
        else
        {
            //Don't need to create an attribute since there is no data type attribute and there
            //is no default
            node.InnerText = endBlockWidth.ToString(CultureInfo.InvariantCulture);
        }

        //Package all
        xpath = "//Options/RcpFunc/PackageAsBlock";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        // bool.ToString gives "True" or "False", which is lowered here. SetOptions lowercases
        // before comparing, so the value reads back either way.
        node.InnerText = blockAll.ToString().ToLower();

        //IsBlockOrientedX
        xpath = "//Options/JigEnt/IsOrientedX";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        node.InnerText = isBlockOrientedX.ToString().ToLower();

        //Gap spacing
        xpath = "//Options/JigEnt/GapSpacing";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        // The gap is written in the invariant form that SetOptions reads back under any culture.
        node.InnerText = GapSpacing.ToString(CultureInfo.InvariantCulture);

        //IsJigOrientedX
        xpath = "//Options/Jig/IsOrientedX";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        node.InnerText = isJigOrientedX.ToString().ToLower();

        //Allow XFlip
        xpath = "//Options/Jig/AllowXFlip";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        node.InnerText = allowXFlip.ToString().ToLower();

        //Allow YFlip
        xpath = "//Options/Jig/AllowYFlip";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        node.InnerText = allowYFlip.ToString().ToLower();

        //Allow Count
        xpath = "//Options/Jig/AllowCount";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        node.InnerText = displayCount.ToString().ToLower();

        //Count Prompt
        xpath = "//Options/Jig/PromptCount";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        // A prompt that is empty drops its element, so no empty prompt is saved. A non-empty
        // prompt replaces the element's text.
        if ((node != null) && (countPrompt.Length == 0))        //remove empty nodes
        {
            node.ParentNode.RemoveChild(node);
        }
        else
        {
            node.InnerText = countPrompt;
        }

        //Start Prompt
        xpath = "//Options/Jig/PromptStart";
        pathExists = VerifyPath(doc, docFrag, xpath);
        node = docFrag.FirstChild.SelectSingleNode(xpath);
        if ((node != null) && (startPrompt.Length == 0))        //remove empty nodes
        {
            node.ParentNode.RemoveChild(node);
        }
        else
        {
            node.InnerText = startPrompt;
        }

      //End Prompt
      xpath = "//Options/Jig/PromptEnd";
      pathExists = VerifyPath(doc, docFrag, xpath);
      node = docFrag.FirstChild.SelectSingleNode(xpath);
      // Same handling as the count and start prompts: the element is removed when endPrompt is
      // empty and filled with the text otherwise.
      if ((node != null) && (endPrompt.Length == 0))        //remove empty nodes
      {
        node.ParentNode.RemoveChild(node);
      }
      else
      {
        node.InnerText = endPrompt;
      }
    }

    #endregion

    }
}
