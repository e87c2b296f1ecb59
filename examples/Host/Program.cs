// Example host: does the CAD host's part and no more. It opens each public entry of the UI on the
// files named on its command line, hands in plain stand-ins for the host interfaces, and prints
// what the host would read back.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbUI;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form;
using Autodesk.ADT.AecDtlDbUI.Components;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;

static class Program
{
    /// <summary>
    /// Printed to standard error, with exit code 2, when no verb is given or the verb is not one of
    /// the five listed.
    /// </summary>
    const string Usage = @"Host image DIR NAME
Host recipe IN.xml OUT.xml [--add VIEW] [--rename VIEW] [--delete VIEW] [--column NAME FORMAT]
Host keynotes DB [DB...] [--key KEY] [--groups|--multi]
Host keynote-editor
Host components DB [DB...] [--select] [--table ID --row ID] [--keynotes KDB...] [--recipe RECIPE.xml]";

    [STAThread]
    static int Main(string[] args)
    {
        Application.EnableVisualStyles();
        // The host names the registry section where dialogs keep their place: the one the component manager falls back to.
        FormPersistenceManager.SetRegistrySection(@"Software\Autodesk\AutoCAD");
        if (args.Length == 0)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        // Each handler gets only the arguments after the verb, so its own positional arguments
        // start at index 0.
        string[] rest = args.Skip(1).ToArray();
        switch (args[0])
        {
            case "image": return Image(rest);
            case "recipe": return Recipe(rest);
            case "keynotes": return Keynotes(rest);
            // The editor form becomes the message loop's main form and reads no arguments; the
            // exit code is 0 once it closes.
            case "keynote-editor": Application.Run(AecKeynoteEditorForm.CreateForm()); return 0;
            case "components": return Components(rest);
            default: Console.Error.WriteLine(Usage); return 2;
        }
    }

    /// <summary>
    /// Returns the argument that follows the first occurrence of name, or null when name is absent
    /// or is the last argument: for {"--key", "K1"} it gives "K1", and for {"--key"} it gives null.
    /// </summary>
    static string Option(string[] args, string name) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : null;

    /// <summary>
    /// Collects arguments from index from up to the first one starting with "--", each made
    /// absolute against the current directory: {"a.db", "b.db", "--key", "X"} from 0 gives the full
    /// paths of a.db and b.db.
    /// </summary>
    static StringCollection Paths(string[] args, int from)
    {
        StringCollection paths = new StringCollection();
        for (int i = from; i < args.Length && !args[i].StartsWith("--"); i++)
            paths.Add(Path.GetFullPath(args[i]));
        return paths;
    }

    static int Image(string[] args)
    {
        // Needs at least the directory argument; the name defaults to an empty string when it is
        // not given.
        AecSelectImageFile picker = new AecSelectImageFile(args[0], args.Length > 1 ? args[1] : string.Empty);
        DialogResult result = picker.ShowDialog();
        Console.WriteLine($"result: {result}");
        Console.WriteLine($"file: {picker.SelectedFileName}");
        return 0;
    }

    static int Recipe(string[] args)
    {
        XMLManager manager = new XMLManager();
        // When the recipe is refused, the handler exits with 1 before any view is changed or any
        // file is written.
        if (!manager.Initialize(args[0]))
        {
            Console.WriteLine("refused: the wizard cannot edit this recipe");
            return 1;
        }
        Console.WriteLine("views: " + string.Join(", ", manager.GetAllViewNames().Cast<string>()));
        // The options are applied in a fixed order (add, then rename, then delete), each printing
        // what the manager returns.
        if (Option(args, "--add") is string addFrom)
            Console.WriteLine("added: " + manager.AddView(addFrom));
        if (Option(args, "--rename") is string rename)
            Console.WriteLine("renamed: " + manager.RenameView(rename));
        if (Option(args, "--delete") is string delete)
            Console.WriteLine("deleted: " + manager.DeleteRecipe(delete, true));
        manager.SetExistingColumnInfo(new ColumnDataContainer());
        if (Option(args, "--column") is string column)
        {
            // The format is the argument two places after --column, so "--column Width Real"
            // checks column Width with format Real, and the format must be present.
            string format = args[Array.IndexOf(args, "--column") + 2];
            Console.WriteLine($"column {column} {format}: valid {manager.IsColumnNameValid(column, format)}, in use {manager.IsUsingColumnName(column)}");
        }
        manager.UpdateColumnMap();
        foreach (TableColumnInfo added in manager.GetWizardAddedColumns().TableColumnInfo)
            Console.WriteLine($"wizard-added column: {added.name} {added.type}");
        // Writes the result to the second positional argument, using the units the manager read
        // from the recipe.
        manager.Run(args[1], manager.Units);
        Console.WriteLine("written: " + args[1]);
        return 0;
    }

    static int Keynotes(string[] args)
    {
        // At least one database path must come first; the first one is the database the dialog
        // opens, and the whole list is passed along as well.
        StringCollection dbs = Paths(args, 0);
        string key = Option(args, "--key") ?? string.Empty;
        // With --multi the three-argument constructor is used; otherwise the fourth argument is
        // whether --groups was given.
        AecKeynoteDialog dialog = args.Contains("--multi") ? new AecKeynoteDialog(dbs[0], key, dbs)
            : new AecKeynoteDialog(dbs[0], key, dbs, args.Contains("--groups"));
        dialog.SetHelp("keynotes");
        DialogResult result = dialog.ShowDialog();
        Console.WriteLine($"result: {result}");
        // Any result other than OK ends here with exit code 1, and nothing about the selection is
        // printed.
        if (result != DialogResult.OK)
            return 1;
        Console.WriteLine($"key or name: {dialog.GetSelectedKeyOrName()}");
        DtlObject selected = dialog.GetSelectedObject();
        Console.WriteLine($"object: {Describe(selected)}");
        // The keynote list is printed only when the dialog returns an ArrayList; any other value,
        // including null, skips the line.
        if (dialog.GetSelectedKeynotes() is System.Collections.ArrayList keynotes)
            Console.WriteLine("keynotes: " + string.Join(", ", keynotes.Cast<DtlObject>().Select(Describe)));
        Console.WriteLine($"database guid: {dialog.GetLastUsedDb(true)}");
        Console.WriteLine($"database: {dialog.GetLastUsedDb(false)}");
        return 0;
    }

    /// <summary>
    /// Keynotes and keynote groups get their own summary line, null prints "(none)", and any other
    /// record falls back to ToString.
    /// </summary>
    static string Describe(DtlObject o) => o switch
    {
        Keynote k => $"keynote {k.Id} {k.Key} - {k.Note}",
        KeynoteGroup g => $"group {g.Id} {g.Name}",
        null => "(none)",
        _ => o.ToString(),
    };

    static int Components(string[] args)
    {
        StringCollection dbs = Paths(args, 0);
        // int.TryParse fails on a missing option as well as on a non-number, so table and row both
        // default to 0 in either case.
        int table = int.TryParse(Option(args, "--table"), out int t) ? t : 0;
        int row = int.TryParse(Option(args, "--row"), out int r) ? r : 0;
        AecComponentManagerForm manager = new AecComponentManagerForm("Host", dbs[0], table, row, dbs, !args.Contains("--select"),
            new RecipeWizard(Option(args, "--recipe")));
        // ImagesBesideDatabase keeps no state, so using two separate instances behaves the same as
        // sharing one.
        manager.ComponentImagePath = new ImagesBesideDatabase();
        manager.DragDropManager = new ImagesBesideDatabase();
        // The keynote databases are the paths after --keynotes, up to the next option.
        int keynotes = Array.IndexOf(args, "--keynotes");
        if (keynotes >= 0)
            manager.KeynoteDBList = Paths(args, keynotes + 1);
        manager.SetHelp("components");
        DialogResult result = manager.ShowDialog();
        Console.WriteLine($"result: {result}");
        Console.WriteLine($"database: {manager.SelectedDatabase}");
        Console.WriteLine($"table: {manager.SelectedTable}");
        Console.WriteLine($"row: {manager.SelectedRowID}");
        Console.WriteLine($"database guid: {manager.SelectedDatabaseGUID}");
        // The exit code is 0 only when the dialog closes with OK.
        return result == DialogResult.OK ? 0 : 1;
    }

    /// <summary> Stand-in for the host's component wizard: drives XMLManager with a recipe file. </summary>
    sealed class RecipeWizard : IComponentWizard
    {
        /// <summary>
        /// Null when no --recipe option was given, in which case every wizard run reports failure.
        /// </summary>
        readonly string recipe;

        public RecipeWizard(string recipe) => this.recipe = recipe;

        /// <summary>
        /// Adding and editing both go through Run, and the fingerprint is not used.
        /// </summary>
        public bool RunAddComponentWizard(DtlFingerprint fingerprint, XMLManager manager, ref Component component) => Run(manager, component);

        public bool RunEditComponentWizard(DtlFingerprint fingerprint, XMLManager manager, ref Component component) => Run(manager, component);

        bool Run(XMLManager manager, Component component)
        {
            if (recipe == null || !manager.Initialize(recipe))
                return false;
            // A view is added based on the first view name the recipe lists, so the recipe must
            // have at least one view.
            manager.AddView(manager.GetAllViewNames()[0]);
            manager.UpdateColumnMap();
            string name = Path.GetFileNameWithoutExtension(recipe);
            // Only an unnamed component is named: for recipe wall.xml and Id 7 it gets Name "wall"
            // and TableName "wall_7", while a component that already has a name keeps both.
            if (string.IsNullOrEmpty(component.Name))
            {
                component.Name = name;
                component.TableName = $"{name}_{component.Id}";
            }
            component.DateModified = DateTime.Today;
            // The output goes into the recipe's own folder, named after the table: wall_7.xml for
            // the example above.
            manager.Run(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(recipe)), component.TableName + ".xml"), manager.Units);
            return true;
        }
    }

    /// <summary>
    /// Stand-in for the host's image store: component and row images named after the object, in an Images folder beside the
    /// database; the pictures the database holds for itself (beside it) and for groups (in the Images folder of the group's
    /// or its nearest ancestor's path key).
    /// </summary>
    sealed class ImagesBesideDatabase : IDetailObjectImagePath, IDetailDataGridDragDrop
    {
        /// <summary>
        /// All image paths are built from the folder that holds the database file.
        /// </summary>
        static string Folder(ComponentDbManager db) => Path.GetDirectoryName(Path.GetFullPath(db.DataBasePath));
        static string Dir(ComponentDbManager db) => Path.Combine(Folder(db), "Images");
        /// <summary>
        /// Tries .png, .bmp, .jpg and .gif in that order and returns the first file that exists, or
        /// null when none does.
        /// </summary>
        static string Find(string dir, string name) =>
            new[] { ".png", ".bmp", ".jpg", ".gif" }.Select(ext => Path.Combine(dir, name + ext)).FirstOrDefault(File.Exists);

        /// <summary>
        /// The picture name comes from the group itself, but the folder comes from the nearest
        /// group, walking up through ParentGroupId, that has a non-empty PathKey. The result is
        /// null when the group is not found, has no picture, no such group exists, or GetDirKeys
        /// maps the key to nothing that is a string.
        /// </summary>
        static string GroupPicture(ComponentDbManager db, int groupID)
        {
            var groups = db.GetAllGroups().Cast<ComponentGroup>().ToList();
            ComponentGroup group = groups.FirstOrDefault(g => g.Id == groupID), keyed = group;
            while (keyed != null && string.IsNullOrEmpty(keyed.PathKey))
                keyed = groups.FirstOrDefault(g => g.Id == keyed.ParentGroupId);
            if (string.IsNullOrEmpty(group?.Picture) || keyed == null || !(db.GetDirKeys()[keyed.PathKey] is string folder))
                return null;
            return Path.Combine(Folder(db), folder, "Images", group.Picture);
        }

        /// <summary>
        /// Reads the fingerprint record with Id 1; its Picture is a file name relative to the
        /// database folder, and null or empty gives null.
        /// </summary>
        public string GetDbImagePath(ComponentDbManager db) =>
            new FingerprintDataManager(db).GetFingerprint(1)?.Picture is string picture && picture.Length > 0 ? Path.Combine(Folder(db), picture) : null;
        public string GetComponentImagePath(ComponentDbManager db, int tableID) => Find(Dir(db), $"component_{tableID}");
        public string GetComponentImagePath(ComponentDbManager db, Component component) => GetComponentImagePath(db, component.Id);
        /// <summary>
        /// A row image named component_{table}_{row} is used when present, otherwise the
        /// component's own image; width, height and thumbnail are not used.
        /// </summary>
        public string GetImagePath(ComponentDbManager db, int tableID, int rowID, int width, int height, ref bool thumbnail) =>
            Find(Dir(db), $"component_{tableID}_{rowID}") ?? GetComponentImagePath(db, tableID);
        public string GetGroupImagePath(ComponentDbManager db, int groupID) => GroupPicture(db, groupID);
        public string GetGroupImagePath(ComponentDbManager db, ComponentGroup group) => GetGroupImagePath(db, group.Id);
        /// <summary>
        /// Every group shares the one Images folder beside the database, whatever group is asked
        /// for.
        /// </summary>
        public string GetGroupImagesPath(ComponentDbManager db, int groupID) => Dir(db);
        public string GetGroupImagesPath(ComponentDbManager db, ComponentGroup group) => Dir(db);
        public string GetGroupOrAncestorImagePath(ComponentDbManager db, ComponentGroup group) => GetGroupImagePath(db, group);
        public string FindImage(ComponentDbManager db, int compID, int rowID, int width, int height, ref bool thumbnail) =>
            GetImagePath(db, compID, rowID, width, height, ref thumbnail);
        public string FindImage(ComponentDbManager db, Component component) => GetComponentImagePath(db, component);
        public string FindImage(ComponentDbManager db, ComponentGroup group) => GetGroupImagePath(db, group);

        /// <summary>
        /// Does nothing, because every other method takes its paths from the database manager it is
        /// given.
        /// </summary>
        public void SetDatabase(string databasePath) { }
        /// <summary>
        /// Renames the dropped file to component_{table}_{row} in the Images folder, keeping its
        /// extension. For example, a.png dropped on table 3, row 5 becomes
        /// Images\component_3_5.png, which is the name GetImagePath looks for.
        /// </summary>
        public void DoPreDragDrop(ref string fileName, ComponentDbManager db, int tableId, int sizeRowId) =>
            fileName = Path.Combine(Dir(db), $"component_{tableId}_{sizeRowId}{Path.GetExtension(fileName)}");
        /// <summary>
        /// Only reports the stored file name; the control is not touched.
        /// </summary>
        public void DoPostDragDrop(Control control, string fileName) => Console.WriteLine($"image stored: {fileName}");
    }
}
