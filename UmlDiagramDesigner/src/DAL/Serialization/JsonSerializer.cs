using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UmlDiagramDesigner.ViewModels;

namespace UmlDiagramDesigner.DAL.Serialization
{
    /// <summary>
    /// JSON with the item types and shared references written out, as ChangeTracker hashes it.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// The diagram file Deserialize() reads; a relative path is taken from the program's folder.
        /// </summary>
        public string FilePath { get; set; } = "Diagram.json";

        public string Serialize(IEnumerable<DiagramEntityViewModelBase> items)
        {
            return JsonConvert.SerializeObject(new List<DiagramEntityViewModelBase>(items), Settings);
        }

        public IEnumerable<DiagramEntityViewModelBase> Deserialize(string text)
        {
            return JsonConvert.DeserializeObject<List<DiagramEntityViewModelBase>>(text, Settings);
        }

        public IEnumerable<DiagramEntityViewModelBase> Deserialize()
        {
            return Deserialize(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FilePath)));
        }
    }
}
