/// <summary>
/// Two device kinds; phone is value 0, so it is the default.
/// </summary>
public enum DeviceType
{
    phone,
    tablet
}
