/*
 * Exercises DiagramPersistanceFacade against a database file of its own and the ChangeTracker
 * against a diagram read from the Diagram.json file. Initialize points the Default settings at a
 * new temp SQLite file and waits for the schema to be created; Cleanup restores the setting and
 * deletes the file. Diagrams come from LoadOrderDiagram, whose items are deserialized from the
 * diagram file next to the test binaries. Each test unregisters the canvases it built, and the
 * tracker test stops tracking, since both the tracker and the database helper are shared
 * singletons.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.DAL.Database;
using UmlDiagramDesigner.DAL.Serialization;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.Properties;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test
{
    /// <summary>
    /// Diagrams saved, listed, loaded and deleted in a database file of their own, and the change
    /// tracking of the open diagram.
    /// </summary>
    [TestClass]
    public class SavedDiagramsTest
    {
        /// <summary>
        /// The temp database of this test and the setting it replaced, restored in Cleanup.
        /// </summary>
        private string _databaseFile;
        private string _previousDatabaseFile;

        [TestInitialize]
        public void Initialize()
        {
            _previousDatabaseFile = Settings.Default.DatabaseFile;
            // A GUID name keeps each test's database apart from others and from the real one.
            _databaseFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
            Settings.Default.DatabaseFile = _databaseFile;
            // Wait makes the schema exist before any test body runs.
            DatabaseHelper.Instance.InitializeDbAsync().Wait();
        }

        [TestCleanup]
        public void Cleanup()
        {
            Settings.Default.DatabaseFile = _previousDatabaseFile;
            // Pooled SQLite connections keep the file open; clearing the pools lets File.Delete
            // remove it.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(_databaseFile);
        }

        /// <summary>
        /// Each call reads the diagram file anew, so every canvas gets its own item instances.
        /// </summary>
        private static CanvasViewModel LoadOrderDiagram(string name)
        {
            return new CanvasViewModel
            {
                Name = name,
                Items = new ObservableCollection<DiagramEntityViewModelBase>(new JsonSerializer().Deserialize())
            };
        }

        [TestMethod]
        public void A_Relative_Database_Name_Lands_In_The_Programs_Folder()
        {
            var name = Guid.NewGuid() + ".sqlite";
            var programFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            var currentDirectory = Environment.CurrentDirectory;
            Settings.Default.DatabaseFile = name;
            // With the current directory moved to the temp folder, the file must still resolve
            // against the program's base directory, not the current one.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                DatabaseHelper.Instance.InitializeDbAsync().Wait();

                Assert.IsTrue(File.Exists(programFile));
                Assert.IsFalse(File.Exists(Path.Combine(Path.GetTempPath(), name)));
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Delete(programFile);
            }
        }

        [TestMethod]
        public void Save_List_Load_And_Delete_Diagrams()
        {
            Assert.IsTrue(DatabaseHelper.Instance.IsInitialized);
            var facade = new DiagramPersistanceFacade();
            var order = LoadOrderDiagram("Orders");
            var copy = LoadOrderDiagram("Copy");
            // The copy differs from the original only in lacking its single view.
            copy.Items.Remove(copy.Items.OfType<ViewDiagramItemViewModel>().Single());

            Assert.IsTrue(facade.Save(order));
            Assert.IsTrue(facade.Save(copy));
            var saved = facade.GetAllAvailable().ToArray();

            // Rows come back ordered by name, so Copy precedes Orders.
            CollectionAssert.AreEqual(new[] { "Copy", "Orders" }, saved.Select(d => d.Name).ToArray());
            // ItemCount counts only diagram items, not relationships: six items in Orders, five
            // once the view is removed.
            CollectionAssert.AreEqual(new[] { 5, 6 }, saved.Select(d => d.ItemCount).ToArray());

            var loaded = facade.Load(saved[1].Id);
            Assert.AreEqual("Orders", loaded.Name);
            // The total here includes relationships, unlike ItemCount.
            Assert.AreEqual(order.Items.Count, loaded.Items.Count);
            // After loading, each relationship must point at item instances of the loaded canvas,
            // and both ends must list it.
            foreach (var relationship in loaded.Items.OfType<RelationshipViewModelBase>())
            {
                CollectionAssert.Contains(loaded.Items, relationship.Source);
                CollectionAssert.Contains(relationship.Source.Relationships, relationship);
                CollectionAssert.Contains(relationship.Target.Relationships, relationship);
            }
            var view = loaded.Items.OfType<ViewDiagramItemViewModel>().Single();
            // The view keeps the selection of its five attributes through the JSON round trip.
            Assert.AreEqual(5, view.Attributes.Count(entry => entry.IsSelected));

            Assert.IsTrue(facade.Delete(saved[0].Id));
            Assert.AreEqual("Orders", facade.GetAllAvailable().Single().Name);
            // Loading a deleted id gives null rather than a dialog message.
            Assert.IsNull(facade.Load(saved[0].Id));
            order.Unregister();
            copy.Unregister();
            loaded.Unregister();
        }

        [TestMethod]
        public void Saving_Under_A_Stored_Name_Replaces_That_Diagram()
        {
            var facade = new DiagramPersistanceFacade();
            var order = LoadOrderDiagram("Orders");
            facade.Save(order);

            // Saving again under the same name updates the existing row instead of adding a second
            // one.
            order.Items.Remove(order.Items.OfType<ViewDiagramItemViewModel>().Single());
            facade.Save(order);

            var saved = facade.GetAllAvailable().Single();
            Assert.AreEqual(5, saved.ItemCount);
            Assert.IsFalse(facade.Load(saved.Id).Items.OfType<ViewDiagramItemViewModel>().Any());
            order.Unregister();
        }

        [TestMethod]
        public void Change_Tracker_Tells_Whether_The_Diagram_Changed_Since_Track()
        {
            var tracker = ChangeTracker.Instance;
            var diagram = LoadOrderDiagram("Orders");
            var entity = diagram.Items.OfType<EntityDiagramItemViewModel>().First();

            // HasChanged without a preceding Track throws with this message.
            tracker.StopTracking();
            var exception = Assert.ThrowsException<Exception>(() => tracker.HasChanged(diagram));
            Assert.AreEqual("No value is tracker by ChangeTracker. Call Track() method first.", exception.Message);

            tracker.Track(diagram);
            // Selecting an item and resetting its point distributor do not count as changes.
            entity.IsSelected = true;
            entity.PointDistributor.Reset();
            Assert.IsFalse(tracker.HasChanged(diagram));

            // Moving an item by ten units does.
            entity.LeftPosition += 10;
            Assert.IsTrue(tracker.HasChanged(diagram));

            // Each Track call takes a new baseline, so only later edits count.
            tracker.Track(diagram);
            entity.Name = "Client";
            Assert.IsTrue(tracker.HasChanged(diagram));

            tracker.Track(diagram);
            diagram.Items.Add(new EntityDiagramItemViewModel { Name = "Invoice" });
            Assert.IsTrue(tracker.HasChanged(diagram));
            tracker.StopTracking();
            diagram.Unregister();
        }
    }
}
