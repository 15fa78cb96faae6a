/*
 * Reads the list of SoundItem entries from the SoundsConfig resource through FileManager.
 */
using System.Collections.Generic;

public static class SoundConfigLoader
{
    public static List<SoundItem> LoadSoundConfig()
    {
        return FileManager.LoadConfigFromResources<List<SoundItem>>("SoundsConfig");
    }
}
