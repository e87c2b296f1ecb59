/*
 * Tests the keynote data layer without any UI. KeynoteDbManager opens a file,
 * PrepareInputDataCache feeds KeynoteDataGraph, GetModifiedData collects the changes made on the
 * graph, and SubmitDataTreeChangesToDatabase writes them. Results are checked by loading a fresh
 * graph or querying the manager, so they reflect what the file holds. The tests also cover the
 * stub-group rule, read-only and missing files, and the fingerprint record.
 */
using System.IO;
using System.Linq;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;
using Xunit;

namespace AecDtlDb.Tests
{
    public class KeynoteLibraryTests
    {
        const string Data = @"
INSERT INTO KeynoteGroups VALUES (1, 0, 'Walls', 'Wall notes'), (2, 0, 'A1', 'Stub group'), (3, 1, 'Inner', '');
INSERT INTO Keynotes VALUES (1, 1, 'W1', 'Brick'), (2, 1, 'W2', 'Stud'), (3, 2, 'A1', 'Stub note'), (4, 3, 'I1', 'Inner note');";

        /// <summary>
        /// Loads a graph from the manager's current contents; called again after a submit, it shows
        /// what was stored.
        /// </summary>
        static KeynoteDataGraph Load(KeynoteDbManager db) => KeynoteDataGraph.CreateKeynoteDataGraph(db.PrepareInputDataCache());

        [Fact]
        public void A_group_with_a_stub_keynote_is_picked_as_that_keynote()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var db = new KeynoteDbManager(file.Path_);
                db.EstablishConnection();
                KeynoteGroup stubGroup = db.GetKeynoteGroup("A1"), walls = db.GetKeynoteGroup("Walls");
                db.Disconnect();
                // The lookups happen before Disconnect, and the stub check takes the path itself.
                // A1 yields its same-named keynote, while Walls, which holds several keynotes and
                // a subgroup, yields null.
                Assert.Equal("Stub note", KeynoteEditorUtil.CheckIfGroupMayBeTreatedAsKeynote(file.Path_, stubGroup).Note);
                Assert.Null(KeynoteEditorUtil.CheckIfGroupMayBeTreatedAsKeynote(file.Path_, walls));
            }
        }

        [Fact]
        public void Adds_edits_moves_and_deletes_are_written_in_one_batch()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var db = new KeynoteDbManager(file.Path_);
                db.EstablishConnection();
                KeynoteDataGraph graph = Load(db);
                // A freshly loaded graph reports no changes.
                Assert.True(graph.GetModifiedData().IsEmpty);

                // Looking up walls finds Walls, so group lookup ignores case.
                var walls = (KeynoteDataGraphGroupNode)graph.FindGroupNode("walls");
                // New ids are one above the current maxima: group ids go up to 3, so Roofs gets 4,
                // and keynote ids go up to 4, so R1 gets 5.
                var roofs = (KeynoteDataGraphGroupNode)graph.RootNode.CreateNode(new KeynoteGroup { Id = graph.GetMaxGroupID() + 1, Name = "Roofs" });
                roofs.CreateNode(new Keynote { Id = graph.GetMaxLeafID() + 1, Key = "R1", Note = "Tile" });
                var w1 = (KeynoteDataGraphKeynoteNode)graph.FindLeafNode("W1");
                // The note is changed on a clone that is put in place first; after the reload, the
                // edit is in the file.
                w1.ReplaceTaggedObjectWithClone();
                w1.Keynote.Note = "Brick, edited";
                graph.FindLeafNode("W2").MoveNode(roofs);
                graph.FindGroupNode("Inner").DetachNode();

                DataTreeOutputDataCache changes = graph.GetModifiedData();
                // Detaching Inner takes I1 with it, so I1 is the only deleted leaf; the edit to W1
                // and the move of W2 are not deletions.
                Assert.Equal(new[] { "I1" }, changes.DeletedLeaves.Cast<Keynote>().Select(k => k.Key));
                Assert.True(db.SubmitDataTreeChangesToDatabase(changes));

                KeynoteDataGraph reloaded = Load(db);
                db.Disconnect();
                int roofId = reloaded.FindGroupNode("Roofs").TaggedObjectID;
                Assert.Equal(roofId, reloaded.FindLeafNode("R1").ParentNode.TaggedObjectID);
                Assert.Equal(roofId, reloaded.FindLeafNode("W2").ParentNode.TaggedObjectID);
                Assert.Equal("Brick, edited", ((Keynote)reloaded.FindLeafNode("W1").TaggedObject).Note);
                Assert.Null(reloaded.FindGroupNode("Inner"));
                Assert.Null(reloaded.FindLeafNode("I1"));
                // W1 keeps its Walls parent after its edit.
                Assert.Equal(walls.TaggedObjectID, reloaded.FindLeafNode("W1").ParentNode.TaggedObjectID);
            }
        }

        [Fact]
        public void A_batch_that_fails_writes_nothing()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                var db = new KeynoteDbManager(file.Path_);
                db.EstablishConnection();
                KeynoteDataGraph graph = Load(db);
                graph.FindLeafNode("W1").DetachNode();
                // Id 2 already belongs to W2, so this insert fails; W1 still existing afterwards
                // shows that the deletion in the same batch was not kept either.
                graph.FindGroupNode("Walls").CreateNode(new Keynote { Id = 2, Key = "W9" });
                Assert.False(db.SubmitDataTreeChangesToDatabase(graph.GetModifiedData()));
                Assert.NotNull(db.GetKeynote("W1"));
                db.Disconnect();
            }
        }

        [Fact]
        public void A_read_only_file_opens_read_only_and_a_missing_one_not_at_all()
        {
            using (var file = new TestDb("Keynotes", Data))
            {
                Assert.False(DataBaseAccessManagerBase.IsDbReadOnly(file.Path_));
                File.SetAttributes(file.Path_, FileAttributes.ReadOnly);
                // IsDbReadOnly follows the file's read-only attribute.
                Assert.True(DataBaseAccessManagerBase.IsDbReadOnly(file.Path_));
                var db = new KeynoteDbManager(file.Path_);
                // A read-only file still connects and yields its Guid in braced form, but a
                // submit, here a single delete, fails.
                Assert.NotNull(db.EstablishConnection());
                Assert.StartsWith("{", db.DBGuid);
                Assert.False(db.SubmitDataTreeChangesToDatabase(new DataTreeOutputDataCache { DeletedLeaves = { new Keynote { Id = 1 } } }));
                db.Disconnect();
                // A path with no file behind it gives a null connection.
                Assert.Null(new KeynoteDbManager(Path.Combine(file.Folder, "missing.db")).EstablishConnection());
            }
        }

        [Fact]
        public void The_fingerprint_is_record_one_and_is_updated_in_place()
        {
            // Even when created without data, the file has fingerprint record 1 and no record 2.
            using (var file = new TestDb("Keynotes"))
            {
                var db = new KeynoteDbManager(file.Path_);
                db.EstablishConnection();
                var fingerprints = new FingerprintDataManager(db);
                DtlDbFingerprint fingerprint = fingerprints.GetFingerprint(1);
                fingerprint.DisplayName = "Office keynotes";
                // Rereading record 1 shows that the update is written to that record rather than
                // added as a new one.
                Assert.True(fingerprints.UpdateFingerprintInfo(fingerprint));
                Assert.Equal("Office keynotes", fingerprints.GetFingerprint(1).DisplayName);
                Assert.Null(fingerprints.GetFingerprint(2));
                db.Disconnect();
            }
        }
    }
}
