/*
 * Holds a showroom's postal address and map position as eight string properties, each a plain
 * pass-through to its own private field; nothing is validated, trimmed or combined into a single
 * address here.
 */
using System.Diagnostics;

namespace Obsalin
{
    public class IndonetworkShowroomAddress
    {
        public string Pincode {
            get => _pincode;
            set => _pincode = value;
        }

        public string addressLine1 {
            get => _addressLine1;
            set => _addressLine1 = value;
        }

        public string addressLine2 {
            get => _addressLine2;
            set => _addressLine2 = value;
        }

        public string locality {
            get => _locality;
            set => _locality = value;
        }

        public string city {
            get => _city;
            set => _city = value;
        }

        public string state {
            get => _state;
            set => _state = value;
        }

        /// <summary>
        /// Coordinates are kept as text, not numbers, so no parsing or range check happens here;
        /// any arithmetic on them needs parsing first, with null or malformed values handled.
        /// </summary>
        public string latitude {
            get => _latitude;
            set => _latitude = value;
        }

        public string longitude {
            get => _longitude;
            set => _longitude = value;
        }

        /// <summary>
        /// Hidden from the debugger so each value appears once, under its property; every field
        /// starts null until its setter runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pincode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressLine1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressLine2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _locality;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _city;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _state;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _latitude;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _longitude;
    }
}
