/// <summary>
/// Three states, Idle, Acquired and Shooting, valued 0 to 2 by default.
/// </summary>
public enum State
{
    Idle,
    Acquired,
    Shooting,
}
