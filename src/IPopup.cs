/// <summary>
/// A popup that the back button can close; BackButton keeps them in a stack.
/// </summary>
public interface IPopup
{
    void RemovePopup();
}
