/// <summary>
/// The left and right run buttons.
/// </summary>
public class RunningControls : HUDControl
{
    public void ActivateRuninng()
    {
        Activate();
    }

    public void DeactivateRunning()
    {
        Deactivate();
    }
}
