/*
 * Stores diagrams in the Diagrams table of the local database as one row each, holding the name,
 * the count of diagram items and the items as JSON from the serializer. Each method opens its own
 * connection from DatabaseHelper and disposes it before returning, so the database must already be
 * initialized. Any exception is caught, shown through the dialog service with a short reason, and
 * turned into false or null, so callers check the return value instead of catching. Load rebuilds
 * a CanvasViewModel from the stored name and items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.DAL.Serialization;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Services;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.DAL.Database
{
    /// <summary>
    /// Saves, lists, loads and deletes diagrams in the local database: one row a diagram, its items
    /// as JSON. A failure is shown to the user and gives false or null.
    /// </summary>
    public class DiagramPersistanceFacade
    {
        /// <summary>
        /// The serializer keeps types and shared references, which Load needs to relink
        /// relationships with their items.
        /// </summary>
        private readonly ISerializer _serializer = new JsonSerializer();
        private readonly IDialogService _dialog = new WpfDialogService();

        public IEnumerable<DiagramNameAndItemCountDTO> GetAllAvailable()
        {
            try
            {
                // The connection and command are disposed as soon as the list is filled.
                using (var connection = DatabaseHelper.Instance.OpenConnection())
                using (var command = connection.CreateCommand())
                {
                    // Sorting by name gives the list its alphabetical order.
                    command.CommandText = "SELECT Id, Name, ItemCount FROM Diagrams ORDER BY Name";
                    using (var reader = command.ExecuteReader())
                    {
                        var diagrams = new List<DiagramNameAndItemCountDTO>();
                        while (reader.Read())
                        {
                            // Column positions follow the SELECT: Id, then Name, then ItemCount.
                            diagrams.Add(new DiagramNameAndItemCountDTO
                            {
                                Id = reader.GetInt64(0),
                                Name = reader.GetString(1),
                                ItemCount = reader.GetInt32(2)
                            });
                        }
                        return diagrams;
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the user sees the reason and the caller gets null, not an empty list.
                _dialog.Display(e, "Saved diagrams could not be read.");
                return null;
            }
        }

        /// <summary>
        /// A diagram saved under a name that is already stored replaces that diagram.
        /// </summary>
        public bool Save(CanvasViewModel diagram)
        {
            try
            {
                using (var connection = DatabaseHelper.Instance.OpenConnection())
                using (var command = connection.CreateCommand())
                {
                    // The upsert relies on Name being unique, which the ON CONFLICT(Name) target
                    // requires; an existing row keeps its Id and only its count and items change.
                    command.CommandText =
                        "INSERT INTO Diagrams (Name, ItemCount, Items) VALUES ($name, $itemCount, $items) " +
                        "ON CONFLICT(Name) DO UPDATE SET ItemCount = excluded.ItemCount, Items = excluded.Items";
                    command.Parameters.AddWithValue("$name", diagram.Name);
                    // Only diagram items are counted, so relationships do not raise the number
                    // shown in the list.
                    command.Parameters.AddWithValue("$itemCount", diagram.Items.OfType<DiagramItemViewModelBase>().Count());
                    // The whole item collection, relationships included, goes into the Items
                    // column.
                    command.Parameters.AddWithValue("$items", _serializer.Serialize(diagram.Items));
                    command.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                _dialog.Display(e, "The diagram could not be saved.");
                return false;
            }
        }

        /// <summary>
        /// Null when no diagram has the id.
        /// </summary>
        public CanvasViewModel Load(long id)
        {
            try
            {
                using (var connection = DatabaseHelper.Instance.OpenConnection())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Name, Items FROM Diagrams WHERE Id = $id";
                    command.Parameters.AddWithValue("$id", id);
                    using (var reader = command.ExecuteReader())
                    {
                        // No row for the id gives null without showing anything.
                        if (!reader.Read())
                            return null;

                        // The name and items come from the row; deserializing rebuilds the links
                        // between relationships and items.
                        return new CanvasViewModel
                        {
                            Name = reader.GetString(0),
                            Items = new ObservableCollection<DiagramEntityViewModelBase>(
                                _serializer.Deserialize(reader.GetString(1)))
                        };
                    }
                }
            }
            catch (Exception e)
            {
                _dialog.Display(e, "The diagram could not be loaded.");
                return null;
            }
        }

        public bool Delete(long id)
        {
            try
            {
                using (var connection = DatabaseHelper.Instance.OpenConnection())
                using (var command = connection.CreateCommand())
                {
                    // Deleting an id with no row still succeeds and returns true.
                    command.CommandText = "DELETE FROM Diagrams WHERE Id = $id";
                    command.Parameters.AddWithValue("$id", id);
                    command.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Only a database error gives false, after the message is shown.
                _dialog.Display(e, "The diagram could not be deleted.");
                return false;
            }
        }
    }
}
