/*
 * Holds one uploaded image's record as four get/set properties, each reading and writing its own
 * private field with no checks or conversion.
 */
using System.Diagnostics;

namespace Obsalin
{
    public class IndonetworkUserImages
    {
        public string external_id {
            get => _externalId;
            set => _externalId = value;
        }

        public int height {
            get => _height;
            set => _height = value;
        }

        public long id {
            get => _id;
            set => _id = value;
        }

        public string url {
            get => _url;
            set => _url = value;
        }

        /// <summary>
        /// The backing fields are hidden from the debugger, so each value shows once, under its
        /// property; unset strings stay null and numbers zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _externalId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _height;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _url;
    }
}
