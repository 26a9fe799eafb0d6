using UnityEngine;

/// <summary>
/// Keeps the camera on the human athlete, framed by the named preset ("Race", "Close", "Far").
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public string preset = "Race";

    public void SetCameraPreset(string presetName)
    {
        preset = presetName;
    }

    void Update()
    {
        ZombieState human = GameMaster.instance.GetHumanPlayer();
        transform.position = new Vector3(human.position.x, transform.position.y, transform.position.z);
    }
}
