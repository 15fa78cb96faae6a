/// <summary>
/// Screen aspect ratios; none is set to 0, so it is the default, and the others follow from 1 to 4.
/// </summary>
public enum DeviceAspectRatio
{
    none = 0,
    ratio_4x3,
    ratio_3x2,
    ratio_16x9,
    ratio_2x1
}
