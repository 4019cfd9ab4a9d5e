using System;
using System.Runtime.InteropServices;
using PInvoke;

namespace AudioBot
{
    /// <summary>Managed wrapper around the native MMDeviceEnumerator class (IMMDeviceEnumerator)</summary>  
    internal class MMDeviceEnumerator
    {
        /// <summary>
        /// The COM object is created in the field initializer, which runs before the OS version
        /// check in the constructor.
        /// </summary>
        private IMMDeviceEnumerator _realEnumerator = new _MMDeviceEnumerator() as IMMDeviceEnumerator;

        /// <summary>
        /// Initializes a new instance of the MMDeviceEnumerator class.
        /// </summary>
        /// <exception cref="NotSupportedException">If the current platform is not supported (&lt; Vista).</exception>
        public MMDeviceEnumerator()
        {
            // Major version 6 or higher means Vista or later, the first Windows versions with this
            // endpoint API.
            if (Environment.OSVersion.Version.Major < 6)
                throw new NotSupportedException("This functionality is only supported on Windows Vista or newer.");
        }

        /// <summary>
        /// Returns the device identifier string of the default audio endpoint.
        /// </summary>
        /// <param name="dataFlow">The data flow.</param>
        /// <param name="role">The role.</param>
        /// <returns>The device ID.</returns> 
        public string GetDefaultAudioEndpointName(EDataFlow dataFlow, ERole role)
        {
            IMMDevice defaultDevice = null;
            // A failing HRESULT is turned into an exception here, so the caller sees no error
            // codes.
            Marshal.ThrowExceptionForHR(_realEnumerator.GetDefaultAudioEndpoint(dataFlow, role, out defaultDevice));
            string id = "";
            // If no device is returned, the result is an empty string, not null.
            if (defaultDevice != null)
                Marshal.ThrowExceptionForHR(defaultDevice.GetId(out id));
            return id;
        }
    }
}
