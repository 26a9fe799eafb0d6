/// <summary>
/// Blocks the screen's buttons while a scene change is on its way.
/// </summary>
public class TouchBlocker
{
    public static readonly TouchBlocker Instance = new TouchBlocker();

    public bool isActive;

    public void Activate()
    {
        isActive = true;
    }

    public void Deactivate()
    {
        isActive = false;
    }
}
