/*
 * Shared constants: layer numbers, bit masks built from them, sprite and key names, and a helper
 * that shortens large numbers for display.
 */
using UnityEngine;

public static class Const
{
    public const int Rider = 8;
    public const int Bike = 9;
    public const int Land = 10;

    public const int Activator = 16;
    public const int BikeTrigger = 17;

    public const string Effects = "Effects";
    public const string Music = "Music";
    public const string Control = "Control";

    public const int Gui = 30;
    /// <summary>
    /// Bit mask with only bit 30 set, for APIs that take a layer mask rather than a layer number;
    /// LandMask below does the same for layer 10.
    /// </summary>
    public const int GuiMask = 1 << Gui;

    public const int LandMask = 1 << Land;

    public const string StarOn = "star_yes";
    public const string StarOff = "star_no";

    public const string CupOn = "cup_on";
    public const string CupOff = "cup_no";

    public const string FirstTimeLaunch = "FirstTimeLaunch";

    /// <summary>
    /// Меняю уровень графоники на минимальный.
    /// </summary>
    public const int FastestQualityLevel = 0;

    /// <summary>
    /// Values above 1000 become whole thousands rounded down, so 2750 gives "2k". Exactly 1000 is
    /// not above the limit and prints as 1,000; smaller values get thousands separators and no
    /// decimals.
    /// </summary>
    public static string ConvertIfTooLarge( float num )
    {
        if( num > 1000 )
        {
            return string.Format( "{0}k", ( Mathf.FloorToInt( num / 1000f ) ) );
        }

        return string.Format( "{0:#,##0}", num );
    }
}
