/// <summary>
/// How food reacts to being eaten, given the eater's score and controller.
/// </summary>
public interface IEatable
{
    void OnEat(PlayerScore score, PlayerController cntrl);
}
