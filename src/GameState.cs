/// <summary>
/// The cursor's states; it starts with its hand free.
/// </summary>
public enum GameState
{
    handFree,
    cableInHand,
    menu
}
