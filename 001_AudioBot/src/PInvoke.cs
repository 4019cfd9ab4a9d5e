namespace PInvoke
{
    /// <summary>Direction of an audio endpoint (Core Audio EDataFlow).</summary>
    public enum EDataFlow
    {
        eRender,
        eCapture,
        eAll
    }

    /// <summary>Role of an audio endpoint (Core Audio ERole).</summary>
    public enum ERole
    {
        eConsole,
        eMultimedia,
        eCommunications
    }

    /// <summary>The members of Core Audio's IMMDeviceEnumerator that AudioBot calls.</summary>
    public interface IMMDeviceEnumerator
    {
        int GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role, out IMMDevice device);
    }

    /// <summary>The members of Core Audio's IMMDevice that AudioBot calls.</summary>
    public interface IMMDevice
    {
        int GetId(out string id);
    }
}
