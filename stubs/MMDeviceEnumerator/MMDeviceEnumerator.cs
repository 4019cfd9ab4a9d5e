// Stand-in for the system's audio device enumerator (the COM class MMDeviceEnumerator of Windows'
// Core Audio). There is no COM here; this enumerator reports the stand-in output device
// (cylerel.NAudioExtensions.WaveOutput) as the default render endpoint for every role.
namespace PInvoke
{
    public class _MMDeviceEnumerator : IMMDeviceEnumerator
    {
        public int GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role, out IMMDevice device)
        {
            device = null;
            if (dataFlow != EDataFlow.eRender)
                return unchecked((int)0x80070490); // E_NOTFOUND: the stand-in has no capture device
            device = new Device();
            return 0;
        }

        private class Device : IMMDevice
        {
            public int GetId(out string id)
            {
                id = cylerel.NAudioExtensions.WaveOutput.DefaultDeviceId;
                return 0;
            }
        }
    }
}
