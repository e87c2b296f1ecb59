/*
 * Keeps one recipe writer per named view for a component wizard, loaded from an existing recipe
 * XML file or built up in the wizard, and writes them back out as a new file. Initialize parses a
 * file and runs CanEdit, which refuses recipe types outside the supported list and unit attributes
 * on single values. If the file passes, Process creates a typed writer for each Recipe element.
 * Views can then be added, renamed, deleted and looked up by name, and Run writes every writer
 * into a fresh AecRecipeSpec document. Column-name checks combine the existing database columns,
 * the columns the wizard added, and each recipe's own rules.
 */
namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    using System;
    using System.Collections;
    using System.Xml;
    using System.Windows.Forms;
    using System.Text;
    using System.Collections.Specialized;
    using Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form;
    using Autodesk.ADT.AecDtlDbLib.DBAccess;
    using Autodesk.ADT.AecDtlDbLib.Data;

    public class XMLManager
    {
        /// <summary>
        /// Recipe writers in the order they were added. Name lookups return the first writer whose
        /// ViewName matches.
        /// </summary>
        private ArrayList recipes = new ArrayList();
        /// <summary>
        /// Recipe type names accepted in an ObjectARX funcRcp attribute; CanEdit refuses a file
        /// that names any other type.
        /// </summary>
        private ArrayList typeNames = new ArrayList();
        /// <summary>
        /// Spec-wide default unit, set from the file's defaultUnit attribute by Process or through
        /// Units and SetUnits.
        /// </summary>
        private string compUnits;
        /// <summary>
        /// Columns already in the database. This stays null until SetExistingColumnInfo runs, and
        /// IsColumnNameValid(name, format) and UpdateColumnMap index into it.
        /// </summary>
        private ColumnDataContainer existingColumnInfo;
        /// <summary>
        /// Columns the wizard adds. GetWizardAddedColumns returns this same instance, so callers
        /// and recipes share it.
        /// </summary>
        private ColumnDataContainer newColumnInfo = new ColumnDataContainer();


        /// <summary>
        /// Registers the six type names that Process also switches on, so CanEdit and Process agree
        /// on what is readable.
        /// </summary>
        public XMLManager()
        {
            typeNames.Add("Bookends");
            typeNames.Add("LinearArray");
            typeNames.Add("Stamp");
            typeNames.Add("Surface");
            typeNames.Add("SurfaceTop");
            typeNames.Add("SurfaceLtype");
        }

        /// <summary>
        /// Loads the recipe file at once but drops Initialize's result. A file that cannot be
        /// edited leaves the list empty, or holding the writers created before Process stopped.
        /// </summary>
        public XMLManager(string XMLRecipe)
            : this()
        {
            Initialize(XMLRecipe);
        }

        /// <summary>
        /// Builds a new resource manager on each call and turns a missing key, for which GetString
        /// gives null, into an empty string, so the result can go straight to string.Format.
        /// </summary>
        public string GetResourceString(string key)
        {
            WizardStringResourceManager wizardStringResourceManager = new WizardStringResourceManager();
            string resourceString = wizardStringResourceManager.GetString(key);
            return resourceString == null ? string.Empty : resourceString;
        }

        public string Units
        {
            get { return compUnits; }

            set { compUnits = value; }
        }

        /// <summary>
        /// Call this before IsColumnNameValid(name, format) or UpdateColumnMap, which read these
        /// columns.
        /// </summary>
        public void SetExistingColumnInfo(ColumnDataContainer existingColumns)
        {
            if (existingColumns == null)
                throw new ArgumentNullException("existingColumns");

            existingColumnInfo = existingColumns;
        }

        /// <summary>
        /// Returns the live container, not a copy, so columns added through it are what
        /// UpdateColumnMap passes on.
        /// </summary>
        public ColumnDataContainer GetWizardAddedColumns()
        {
            return newColumnInfo;
        }

        /// <summary>
        /// Passes both column sets to every recipe; what each recipe changes in its own map is
        /// decided by RecipeXMLWriter.
        /// </summary>
        public void UpdateColumnMap()
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                recipe.UpdateColumnMap(existingColumnInfo, newColumnInfo);

            }
        }

        /// <summary>
        /// A name must first pass the basic length and character check. Example: if 'Length'
        /// already exists with type 'Real' and format is 'Real', this returns true without asking
        /// the recipes; with format 'Text', each recipe may refuse it.
        /// </summary>
        public bool IsColumnNameValid(string newName, string format)
        {
            if (!IsColumnNameValid(newName))
                return false;

            if (existingColumnInfo[newName] != null && existingColumnInfo[newName].type == format)
                return true;

            // A column the wizard already added with the same type is accepted the same way as an
            // existing database column.
            if (newColumnInfo[newName] != null && newColumnInfo[newName].type == format)
                return true;

            // Otherwise any single recipe can veto the name; with no recipes loaded, the name
            // passes.
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (!recipe.IsColumnNameValid(newName, format))
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsUsingColumnName(string colName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                // True as soon as any recipe uses the name; with no recipes it returns false.
                if (recipe.IsUsingColumnName(colName))
                {
                    return true;
                }
            }
            return false;
        }

        // Broken out so it can be called independent of what a data type is.
        private bool IsColumnNameValid(string newName)
        {
            // Names must be 1 to 65 characters long; for example, a 66-character name fails here
            // before the database character check runs.
            if (newName.Length > 65 || (newName.Length == 0))
                return false;

            // Leading whitespace is refused here; other characters are left to the database
            // layer's bad-character check.
            if (Char.IsWhiteSpace(newName[0]))
                return false;

            return DataBaseAccessManagerBase.CheckDBObjectNameForBadCharacters(newName);
        }

        /// <summary>
        /// Same effect as the Units setter.
        /// </summary>
        public void SetUnits(string units)
        {
            compUnits = units;
        }

        /// <summary>
        /// Returns true only when the file loads, CanEdit passes and every Recipe is processed. Any
        /// exception while reading or processing is caught and reported as false.
        /// </summary>
        public bool Initialize(string location)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                using XmlTextReader reader = new XmlTextReader(location);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // file refers to.
                reader.XmlResolver = null;

                // Advances the reader one node before Load; any read or parse failure returns
                // false through the catch below, and the reader is closed either way.
                reader.Read();
                doc.Load(reader);

                reader.Close();

                // CanEdit runs before Process so that writers are only created for files the
                // wizard can represent in full.
                bool hasEditablePanels = CanEdit(doc);
                if (hasEditablePanels)
                {
                    return Process(doc);
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the name dialog with the existing view names and, on OK, adds a copy of
        /// currentView's recipe under the new name. Returns the new name, or an empty string if the
        /// dialog is cancelled.
        /// </summary>
        public string AddView(string currentView)
        {
            using NewViewForm form = new NewViewForm(GetAllViewNames(), string.Empty);

            if (form.ShowDialog() == DialogResult.OK)
            {
                RecipeXMLWriter recipe = GetRecipe(currentView);
                // Cloning lets the new view start with every setting of the current one;
                // currentView must name an existing recipe, or GetRecipe returns null here.
                RecipeXMLWriter recipeCopy = recipe.CloneMe();

                recipeCopy.ViewName = form.GetViewName();

                AddRecipe(recipeCopy);

                return form.GetViewName();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Renames the recipe in place, with the dialog seeded with the current name. Returns the
        /// new name, or an empty string on cancel.
        /// </summary>
        public string RenameView(string currentView)
        {
            using NewViewForm form = new NewViewForm(GetAllViewNames(), currentView);

            if (form.ShowDialog() == DialogResult.OK)
            {
                RecipeXMLWriter recipe = GetRecipe(currentView);

                recipe.ViewName = form.GetViewName();

                return form.GetViewName();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Duplicate view names are not checked here; lookups by name then find the earlier one.
        /// </summary>
        public void AddRecipe(RecipeXMLWriter recipe)
        {
            recipes.Add(recipe);
        }

        /// <summary>
        /// Exact, case-sensitive match, unlike the typed Get…Recipe lookups, which ignore case.
        /// </summary>
        public bool HasRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (recipe.ViewName == viewName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// With warn set, asks the user first, formatting the DeleteViewConfirm text with the view
        /// name as its only argument; if the user declines, nothing is removed and it returns
        /// false. Otherwise it removes only the first recipe with exactly this name.
        /// </summary>
        public bool DeleteRecipe(string viewName, bool warn)
        {
            if (warn)
            {
                string format = GetResourceString("DeleteViewConfirm");
                string str = string.Format(format, viewName);

                string caption = GetResourceString("DeleteView");

                const MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (MessageBox.Show(str, caption, buttons) != DialogResult.Yes)
                    return false;
            }

            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (recipe.ViewName == viewName)
                {
                    // Returning right after Remove matters: continuing the foreach over the
                    // changed ArrayList would throw InvalidOperationException.
                    recipes.Remove(recipe);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears only the recipes; units and both column sets stay.
        /// </summary>
        public void Reset()
        {
            recipes.Clear();
        }

        /// <summary>
        /// View names in recipe order, duplicates included. With no recipes it returns the single
        /// name 'Section', so a new recipe still has a view to offer.
        /// </summary>
        public StringCollection GetAllViewNames()
        {
            StringCollection strCollection = [];

            foreach (RecipeXMLWriter recipe in recipes)
            {
                strCollection.Add(recipe.ViewName);
            }

            // happens for a new recipe
            if (strCollection.Count == 0)
                strCollection.Add("Section"); // Section is the default supported view name

            return strCollection;
        }

        /// <summary>
        /// Case-sensitive exact match; returns null when no recipe has that name.
        /// </summary>
        public RecipeXMLWriter GetRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (recipe.ViewName == viewName)
                    return recipe;
            }
            return null;
        }

        /// <summary>
        /// Matches ignoring case and casts the first match. The view must really hold a bookends
        /// recipe, or the cast throws InvalidCastException.
        /// </summary>
        public BookEndXMLWriter GetBookEndsRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (string.Compare(recipe.ViewName, viewName, StringComparison.OrdinalIgnoreCase) == 0)
                    return (BookEndXMLWriter)recipe;
            }

            return null;
        }

        /// <summary>
        /// Same case-insensitive lookup and cast as GetBookEndsRecipe, for linear-array recipes.
        /// </summary>
        public LinearArrayXMLWriter GetLinearArrayRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (string.Compare(recipe.ViewName, viewName, StringComparison.OrdinalIgnoreCase) == 0)
                    return (LinearArrayXMLWriter)recipe;
            }

            return null;
        }

        /// <summary>
        /// Same lookup and cast, for stamp recipes.
        /// </summary>
        public StampXMLWriter GetStampRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (string.Compare(recipe.ViewName, viewName, StringComparison.OrdinalIgnoreCase) == 0)
                    return (StampXMLWriter)recipe;
            }

            return null;
        }

        /// <summary>
        /// Same lookup and cast; serves both Surface and SurfaceTop views, since Process builds
        /// both with this writer type.
        /// </summary>
        public SurfaceXMLWriter GetSurfaceRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (string.Compare(recipe.ViewName, viewName, StringComparison.OrdinalIgnoreCase) == 0)
                    return (SurfaceXMLWriter)recipe;
            }

            return null;
        }

        /// <summary>
        /// Same lookup and cast, for surface linetype recipes.
        /// </summary>
        public SurfaceLinetypeXMLWriter GetSurfaceLinetypeRecipe(string viewName)
        {
            foreach (RecipeXMLWriter recipe in recipes)
            {
                if (string.Compare(recipe.ViewName, viewName, StringComparison.OrdinalIgnoreCase) == 0)
                    return (SurfaceLinetypeXMLWriter)recipe;
            }

            return null;
        }

        /// <summary>
        /// Builds a new AecRecipeSpec root with the given unit as defaultUnit, lets each writer
        /// append itself in list order, and saves to path, replacing any file already there.
        /// </summary>
        public void Run(string path, string units)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version='1.0' encoding='UTF-8'?>" +
                        "<AecRecipeSpec defaultUnit='" + units + "'>" +
                        "</AecRecipeSpec>");

            foreach (RecipeXMLWriter recipe in recipes)
            {
                recipe.Insert(doc);
            }

            doc.Save(path);
        }

        /// <summary>
        /// Returns false as soon as the document uses something the wizard cannot edit. Every
        /// Implementation needs an ObjectARX child whose funcRcp names a listed type; for example,
        /// funcRcp='Stamp' passes, while another name or a missing attribute fails. Unit attributes
        /// on the listed value elements, or any Options/JigEnt/ForceExtra element, also fail.
        /// </summary>
        private bool CanEdit(XmlDocument doc)
        {
            XmlNodeList nodeList;
            XmlNode node;
            XmlElement root = doc.DocumentElement;
            if (root != null)
            {
                // grab all nodes
                nodeList = root.SelectNodes("//Implementation");

                // Implementation elements are searched anywhere in the file, and the first
                // unsupported one refuses the whole file.
                foreach (XmlNode imp in nodeList)
                {
                    node = imp.SelectSingleNode("./ObjectARX");
                    if (node != null)
                    {
                        XmlAttributeCollection attributes = node.Attributes;

                        XmlAttribute attribute = attributes["funcRcp"];
                        if (attribute != null)
                        {
                            string type = attribute.Value;
                            if (typeNames.IndexOf(type) == -1)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                // Get a single value...
                node = root.SelectSingleNode("//Scale[@unit]");
                // Units on single values (Scale here, then spacing and width elements) are
                // refused; only the spec-wide defaultUnit is read.
                if (node != null)
                {
                    return false;
                }

                // Get a single value...
                node = root.SelectSingleNode("//GapSpacing[@unit]");
                if (node != null)
                {
                    return false;
                }

                // Get a single value...
                node = root.SelectSingleNode("//WidthStart[@unit]");
                if (node != null)
                {
                    return false;
                }

                // Get a single value...
                node = root.SelectSingleNode("//WidthEnd[@unit]");
                if (node != null)
                {
                    return false;
                }

                // Get a single value...
                node = root.SelectSingleNode("//WidthRepeat[@unit]");
                if (node != null)
                {
                    return false;
                }

                // Get a single value...
                node = root.SelectSingleNode("//Width[@unit]");
                if (node != null)
                {
                    return false;
                }

                // and a host of others..
                // ForceExtra
                node = root.SelectSingleNode("//Options/JigEnt/ForceExtra");
                if (node != null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads defaultUnit into compUnits, then creates one writer per Recipe element, chosen by
        /// its Implementation/ObjectARX funcRcp value, and lets that writer initialise itself from
        /// the element. Writers that initialise are added and marked dirty. The first failure or
        /// unknown type stops with false, leaving the earlier writers in the list.
        /// </summary>
        private bool Process(XmlDocument doc)
        {
            bool passed = true;
            XmlNodeList nodeList;
            XmlElement root = doc.DocumentElement;
            if (root == null)
                return false;

            // The spec element is searched anywhere in the document, so it need not be the root.
            XmlNode node = root.SelectSingleNode("//AecRecipeSpec");
            if (node == null)
                return false;

            XmlAttributeCollection specAttributes = node.Attributes;
            if (specAttributes == null)
                return false;

            XmlAttribute unitAttribute = specAttributes["defaultUnit"];
            if (unitAttribute == null)
                return false;

            // Get a single value...
            compUnits = unitAttribute.Value;

            // CanEdit has already checked the funcRcp of every Implementation, so each Recipe is
            // expected to carry one.
            nodeList = root.SelectNodes("//Recipe");

            foreach (XmlNode imp in nodeList)
            {
                node = imp.SelectSingleNode("child::Implementation/ObjectARX");
                XmlAttributeCollection attributes = node.Attributes;

                XmlAttribute attribute = attributes["funcRcp"];
                string type = attribute.Value;

                switch (type)
                {
                    case "Bookends":
                        {
                            BookEndXMLWriter bookEnd = new BookEndXMLWriter();

                            passed = bookEnd.Init(imp);

                            if (passed)
                            {
                                recipes.Add(bookEnd);
                                bookEnd.IsDirty = true;
                            }
                            break;
                        }
                    case "LinearArray":
                        {
                            LinearArrayXMLWriter array = new LinearArrayXMLWriter();

                            passed = array.Init(imp);

                            if (passed)
                            {
                                recipes.Add(array);
                                array.IsDirty = true;
                            }
                            break;
                        }
                    case "Stamp":
                        {
                            StampXMLWriter stamp = new StampXMLWriter();

                            passed = stamp.Init(imp);

                            if (passed)
                            {
                                recipes.Add(stamp);
                                stamp.IsDirty = true;
                            }
                            break;
                        }
                    case "Surface":
                        {
                            SurfaceXMLWriter surface = new SurfaceXMLWriter();

                            passed = surface.Init(imp);

                            if (passed)
                            {
                                recipes.Add(surface);
                                surface.IsDirty = true;
                            }
                            break;
                        }
                    case "SurfaceTop":
                        {
                            SurfaceXMLWriter surface = new SurfaceXMLWriter();
                            // SurfaceTop shares the surface writer; the flag is set before Init so
                            // that Init runs with it.
                            surface.IsSurfaceTopType = true;

                            passed = surface.Init(imp);

                            if (passed)
                            {
                                recipes.Add(surface);
                                surface.IsDirty = true;
                            }
                            break;
                        }
                    case "SurfaceLtype":
                        {
                            SurfaceLinetypeXMLWriter surface = new SurfaceLinetypeXMLWriter();

                            passed = surface.Init(imp);

                            if (passed)
                            {
                                recipes.Add(surface);
                                surface.IsDirty = true;
                            }
                            break;
                        }
                    default:
                        // An unrecognised type fails the whole load.
                        passed = false;
                        break;
                }

                // A view the wizard cannot read refuses the whole file.
                if (!passed)
                    return false;
            }

            // Also true when there are no Recipe elements, which leaves the list empty.
            return passed;
        }
    }
}
