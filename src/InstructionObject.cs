public class InstructionObject
{
    /// <summary>
    /// The player's id, "AAA" to "DDD".
    /// </summary>
    public string ID;
    /// <summary>
    /// 0 up, 1 right, 2 down, 3 left.
    /// </summary>
    public int Action;
}
