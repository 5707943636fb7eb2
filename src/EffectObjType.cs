/// <summary>
/// Effects played by kind; the value is the index into GameManager.TypeEffects.
/// </summary>
public enum EffectObjType
{
    E_BOUNCE_BLOCK_EFFECT,
}
