/// <summary>
/// Pause kinds; TutorialHand abandons its hint whenever the state is None.
/// </summary>
public enum PauseType
{
    None,
    Menu,
    Tutorial
}
