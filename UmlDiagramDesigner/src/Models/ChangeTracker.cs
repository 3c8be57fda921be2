using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.Text;
using UmlDiagramDesigner.ViewModels;


namespace UmlDiagramDesigner.Models
{
    /// <summary>
    /// Keeps one hash of a diagram, taken by Track. HasChanged compares a fresh hash against it.
    /// </summary>
    public class ChangeTracker
    {
        private string _originalMd5;

        /// <summary>
        /// Tracks a <see cref="CanvasViewModel"/>.
        /// </summary>
        /// <param name="diagram">The diagram.</param>
        public void Track(CanvasViewModel diagram)
        {
            _originalMd5 = GetMd5String(diagram);
        }

        /// <summary>
        /// Stops tracking a <see cref="CanvasViewModel"/>
        /// </summary>
        public void StopTracking()
        {
            _originalMd5 = null;
        }

        /// <summary>
        /// Computes a MD5 hash.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Returns a MD5 hash.</returns>
        private string GetMd5String(CanvasViewModel value)
        {
            // A null diagram gives a null hash, which IsTracking treats as not tracking.
            if(value == null) return null;

            using (var hashAlgo = MD5.Create())
            {
                // Auto type names and preserved references make the serialized form cover concrete
                // item types and shared objects. This way, changing either one changes the hash.
                var serializer = new JsonSerializer
                    {
                        TypeNameHandling = TypeNameHandling.Auto,
                        ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                        Formatting = Formatting.Indented,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    };
                using (var memoryStream = new MemoryStream())
                {
                    serializer.Serialize(new BsonWriter(memoryStream), value);
                    // The string is only compared with the stored one for equality.
                    return Convert.ToBase64String(hashAlgo.ComputeHash(memoryStream.ToArray()));
                }
            }            
        }

        /// <summary>
        /// Determines whether a <see cref="CanvasViewModel"/> has changed.
        /// </summary>
        /// <param name="diagram">The diagram.</param>
        /// <returns>True when it has changed..</returns>
        /// <exception cref="System.Exception">No value is tracker by ChangeTracker. Call Track() method first.</exception>
        public bool HasChanged(CanvasViewModel diagram)
        {
            // Track must run first, and StopTracking clears it again. The diagram passed here must
            // not be null, or Equals is called on null.
            if(_originalMd5 == null) throw new Exception("No value is tracker by ChangeTracker. Call Track() method first.");

            var md5 = GetMd5String(diagram);
            
            return !md5.Equals(_originalMd5);
        }

        /// <summary>
        /// The private constructor keeps Instance the only tracker.
        /// </summary>
        private ChangeTracker() { }

        /// <summary>
        /// Gets the instance of <see cref="ChangeTracker"/>
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static ChangeTracker Instance { get { return ChangeTrackerInstance; } }


        /// <summary>
        /// Determines whether this instance is tracking a <see cref="CanvasViewModel"/>
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is tracking; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTracking
        {
            get { return _originalMd5 != null; }
        }

        /// <summary>
        /// Provides a root level static instance of class ChangeTracker.
        /// </summary>
        private static readonly ChangeTracker ChangeTrackerInstance = new ChangeTracker();
    }
}
