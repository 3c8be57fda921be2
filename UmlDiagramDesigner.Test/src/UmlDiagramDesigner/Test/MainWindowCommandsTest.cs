/*
 * Drives MainViewModel's commands with its windows replaced by delegates and its dialogs by a
 * recording mock, then checks what each command leaves in the canvas, the dialog log and the file
 * system. Initialize builds a fresh view model whose input form gets the text "Order" and is
 * confirmed, so dropped toolbox items come out named Order. Cleanup unregisters the canvas and
 * stops the singleton ChangeTracker, because both outlive a test instance and would carry one
 * test's diagram into the next. The tests cover dropping, New with its discard question, Save and
 * Open through the saved-diagrams delegate, and code generation with its validation messages.
 */
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.Test.Mocks;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;
using UmlDiagramDesigner.ViewModels.InputForms;

namespace UmlDiagramDesigner.Test
{
    /// <summary>
    /// The main window's commands up to the windows they open: the window's part is played by the
    /// delegates the window sets.
    /// </summary>
    [TestClass]
    public class MainWindowCommandsTest
    {
        /// <summary>
        /// Records every message and question; its Answer decides what each Ask from the view model
        /// returns.
        /// </summary>
        private DialogServiceMock _dialog;
        private MainViewModel _main;

        [TestInitialize]
        public void Initialize()
        {
            _dialog = new DialogServiceMock();
            // ShowInputForm plays the window: it fills the text, presses OK and reports true only
            // if the form's Result became true.
            _main = new MainViewModel(_dialog)
            {
                ShowInputForm = form =>
                {
                    ((TextInputViewModel)form).Text = "Order";
                    form.OkCommand.Execute(null);
                    return form.Result == true;
                }
            };
        }

        [TestCleanup]
        public void Cleanup()
        {
            // Both calls are needed because the ChangeTracker is shared through Instance and would
            // otherwise still hold this test's canvas.
            _main.Canvas.Unregister();
            ChangeTracker.Instance.StopTracking();
        }

        private EntityDiagramItemViewModel DropEntity(Point point)
        {
            // The first toolbox entry is taken to be the entity tool; the cast throws if it is
            // anything else.
            return (EntityDiagramItemViewModel)_main.DropToolboxItem(_main.Toolbox.First(), point);
        }

        [TestMethod]
        public void A_Dropped_Toolbox_Item_Is_Created_With_The_Name_Asked()
        {
            var entity = DropEntity(new Point(300, 100));

            Assert.AreEqual("Order", entity.Name);
            CollectionAssert.Contains(_main.Canvas.Items, entity);
        }

        [TestMethod]
        public void New_Asks_Before_Dropping_A_Changed_Diagram()
        {
            // A fresh, unchanged canvas is replaced without any question being asked.
            var first = _main.Canvas;
            _main.NewCommand.Execute(null);
            Assert.AreEqual(0, _dialog.Questions.Count);
            Assert.AreNotSame(first, _main.Canvas);

            DropEntity(new Point(100, 100));
            var changed = _main.Canvas;
            // After a drop the canvas has changed, so New asks, and a false answer keeps the same
            // canvas.
            _dialog.Answer = false;
            _main.NewCommand.Execute(null);
            Assert.AreSame(changed, _main.Canvas);

            _dialog.Answer = true;
            _main.NewCommand.Execute(null);
            // Two questions, one for each New on the changed canvas; the yes answer gives an empty
            // canvas that counts as unchanged.
            Assert.AreEqual(2, _dialog.Questions.Count);
            Assert.AreEqual(0, _main.Canvas.Items.Count);
            Assert.IsTrue(_main.ConfirmDiscardChanges());
        }

        [TestMethod]
        public void Open_And_Save_Go_Through_The_Saved_Diagrams_Window_And_Track_The_Result()
        {
            CanvasViewModel shown = null;
            var opened = false;
            // The delegate receives the canvas to save, or null when the window is opened to load
            // a diagram.
            _main.ShowSavedDiagrams = diagram => { shown = diagram; opened = true; };

            DropEntity(new Point(100, 100));
            _main.SaveCommand.Execute(null);
            Assert.AreSame(_main.Canvas, shown);
            // Calling OnDiagramSaved is the window's part after storing; from then on the diagram
            // counts as unchanged.
            _main.OnDiagramSaved(shown);
            Assert.IsTrue(_main.ConfirmDiscardChanges());

            opened = false;
            _main.OpenCommand.Execute(null);
            Assert.IsTrue(opened);
            Assert.IsNull(shown);
            var loaded = new CanvasViewModel { Name = "Loaded" };
            // ReplaceCanvas stands in for the window loading a diagram; the loaded canvas is
            // tracked as unchanged, and no question is asked since the previous one was saved.
            _main.ReplaceCanvas(loaded);
            Assert.AreSame(loaded, _main.Canvas);
            Assert.IsTrue(_main.ConfirmDiscardChanges());
            Assert.AreEqual(0, _dialog.Questions.Count);
        }

        [TestMethod]
        public void Generate_Code_Writes_The_File_The_User_Picks()
        {
            var entity = DropEntity(new Point(100, 100));
            entity.Attributes.Add(new AttributeViewModel { Name = "OrderId", DataType = Core.Enums.DbDataType.Integer, IsPrimaryKey = true });
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string askedFor = null;
            // The delegate gets the suggested name and extension and answers with a random temp
            // file, so the test can check both the suggestion and the written text.
            _main.AskSaveFilePath = (name, extension) => { askedFor = name + extension; return path; };

            _main.GenerateCodeCommand.Execute(LanguageToGenerate.Sql);

            // The suggested name is UnknownProject with the SQL extension appended.
            Assert.AreEqual("UnknownProject.sql", askedFor);
            StringAssert.Contains(File.ReadAllText(path), "CREATE TABLE \"Order\"");
            File.Delete(path);
        }

        [TestMethod]
        public void Generate_Code_Reports_Invalid_Entities_And_Inheritance_Cycles_And_Writes_Nothing()
        {
            // GenerateCode is called directly with a generator so its result can be checked
            // without a file dialog; null means nothing was generated.
            var generator = MainViewModel.CreateGenerator(LanguageToGenerate.CSharp);
            var first = DropEntity(new Point(100, 100));
            var second = DropEntity(new Point(400, 100));
            // A name with a space fails entity validation, and the message starts with the
            // entity's name.
            second.Name = "Order Line";

            Assert.IsNull(_main.GenerateCode(generator));
            StringAssert.StartsWith(_dialog.Messages.Last(), "Order Line: Name can contain only letters");

            second.Name = "Invoice";
            // Two inheritances in opposite directions form a cycle, and the message names both
            // entities in it.
            _main.Canvas.Connect(typeof(InheritanceViewModel), first, second);
            _main.Canvas.Connect(typeof(InheritanceViewModel), second, first);

            Assert.IsNull(_main.GenerateCode(generator));
            StringAssert.Contains(_dialog.Messages.Last(), "Order");
            StringAssert.Contains(_dialog.Messages.Last(), "Invoice");

            // Deleting the later inheritance breaks the cycle, leaving Order deriving from
            // Invoice.
            _main.Canvas.Items.OfType<InheritanceViewModel>().Last().DeleteCommand.Execute(null);
            StringAssert.Contains(_main.GenerateCode(generator), "public class Order : Invoice");

            // What the converter cannot convert is shown, and no file is written.
            var view = _main.DropToolboxItem(_main.Toolbox.Single(tool => tool.DiagramItemType == typeof(ViewDiagramItemViewModel)), new Point(100, 400));
            // An inheritance whose target is a view cannot be converted; the message is shown and
            // the chosen path is never written.
            _main.Canvas.Connect(typeof(InheritanceViewModel), second, view);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            _main.AskSaveFilePath = (name, extension) => path;
            _main.GenerateCodeCommand.Execute(LanguageToGenerate.CSharp);
            StringAssert.EndsWith(_dialog.Messages.Last(), "Inheritance must have a Target property of type EntityDiagramItemViewModel set.");
            Assert.IsFalse(File.Exists(path));
        }
    }
}
