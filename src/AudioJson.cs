/// <summary>
/// Config/audio_config: parallel arrays, sfx[i] is an AUDIO_SFX name and clip[i] its clip under Resources/Audio.
/// </summary>
[System.Serializable]
public class AudioJson
{
    public string[] sfx;
    public string[] clip;
}
