/// <summary>
/// Kinds of effect; None is the only one declared.
/// </summary>
public enum Effect
{
    None
}
