/// <summary>
/// The effect of a law cell; the weight arrays of EquipmentEachBox index it, and 0 is no effect.
/// </summary>
public enum EquipmentEffectType
{
    None = 0,
    Change,
    Split,
    Absorb,
}
