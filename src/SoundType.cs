/// <summary>
/// Kind of sound: Sound is the looping background music, Audio an effect.
/// The values are the matching UserConfig_Key bits.
/// </summary>
public enum SoundType
{
    Sound = 1,
    Audio = 2
}
