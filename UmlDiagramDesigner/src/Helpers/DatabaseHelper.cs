using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Properties;
using UmlDiagramDesigner.Services;

namespace UmlDiagramDesigner.Helpers
{
    public class DatabaseHelper
    {
        /// <summary>
        /// Occurs when DB has been initialized.
        /// </summary>
        public event EventHandler InitializationCompleted;

        /// <summary>
        /// Occurs when initialiazing is failed.
        /// </summary>
        public event EventHandler InitializationFailed;

        private readonly IDialogService _dialog;

        /// <summary>
        /// Gets singletone instance of <see cref="DatabaseHelper"/>.
        /// </summary>
        public static DatabaseHelper Instance => DatabaseHelperInstance;

        private static readonly DatabaseHelper DatabaseHelperInstance = new DatabaseHelper();

        /// <summary>
        /// Gets if DB is initialized or not.
        /// </summary>
        public bool IsInitialized { get; private set; }

        private DatabaseHelper()
        {
            _dialog = new WpfDialogService();
        }

        /// <summary>
        /// Initializes db asynchronously.
        /// </summary>
        public Task InitializeDbAsync()
        {
            // The work and both events run on a thread-pool thread, so handlers touching WPF
            // elements must marshal to the dispatcher.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    using (var connection = OpenConnection())
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "CREATE TABLE IF NOT EXISTS Diagrams (" +
                                              "Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL UNIQUE, " +
                                              "ItemCount INTEGER NOT NULL, Items TEXT NOT NULL)";
                        command.ExecuteNonQuery();
                    }

                    IsInitialized = true;
                }
                catch (Exception e)
                {
                    _dialog.Display(e);
                    // Reset before raising the failure event so its handlers see IsInitialized as
                    // false.
                    DisposeDb();
                    RaiseInitializationFailedEvent();
                    return;
                }

                // Raised outside the try, so a completion handler's exception is not taken for a
                // failed initialization.
                RaiseInitializationCompletedEvent();
            });
        }

        /// <summary>
        /// Opens the database file named by Settings.DatabaseFile, creating the file when missing;
        /// a relative name is taken relative to the program's folder.
        /// </summary>
        public SqliteConnection OpenConnection()
        {
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.DatabaseFile)
            }.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Disposes DB.
        /// </summary>
        public void DisposeDb()
        {
            IsInitialized = false;
        }

        private void RaiseInitializationCompletedEvent()
        {
            InitializationCompleted?.Invoke(this, new EventArgs());
        }

        private void RaiseInitializationFailedEvent()
        {
            InitializationFailed?.Invoke(this, new EventArgs());
        }
    }
}
