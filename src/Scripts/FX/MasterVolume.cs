/// <summary>
/// Stores the master volume setting and reapplies it to both music and sound volumes.
/// </summary>
public static class MasterVolume {

        public static void SetSettingVolume(float value) {
                UserSettingsData.MasterVolume = value;
                Music.UpdateVolume();
                Sounds.UpdateVolume();
        }

}
