/// <summary>
/// An effect that is applied to a player and can later be switched off.
/// </summary>
public interface IEffect
{
    void EffectEffect(PlayerController player);
    void EffectOff();
}
