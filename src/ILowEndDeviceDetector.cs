/// <summary>
/// Reports through one read-only flag whether the device counts as low-end.
/// </summary>
public interface ILowEndDeviceDetector
{
    bool IsLowEndDevice { get; }
}
