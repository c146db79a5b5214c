/// <summary>
/// Contract for an overlay shown with untyped data, then hidden.
/// </summary>
public interface IOverlayUIContorller
{
    void Show(object data);
    void Hide();
}
