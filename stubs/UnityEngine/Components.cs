// Stand-in for the Unity engine: built-in components (no physics, audio or rendering behind them).
namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 position
    {
        get => transform.position;
        set => transform.position = new Vector3(value.x, value.y, transform.position.z);
    }

    /// <summary>
    /// This stub moves the body at once. Unity moves it during the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => this.position = position;
}

public class BoxCollider2D : Behaviour
{
    public Vector2 size { get; set; } = Vector2.one;
    public Vector2 offset { get; set; }
}

public class Renderer : Component
{
    public string sortingLayerName { get; set; } = "Default";
}

public class ParticleSystem : Component
{
    private readonly Renderer m_Renderer = new Renderer();

    public Renderer renderer
    {
        get
        {
            m_Renderer.gameObject ??= gameObject;
            return m_Renderer;
        }
    }

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }
    public int playCount { get; private set; }

    public void Play()
    {
        isPlaying = true;
        playCount++;
    }
}

public class Sprite : Object { }
