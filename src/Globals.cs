/// <summary>
/// Shared types: a no-argument callback, the season enum and an integer 2D coordinate.
/// </summary>
public delegate void Callback();

public enum Season { none, winter, spring, summer, autumn }

public struct Coord2D
{
    public Coord2D(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public int x;
    public int y;
}
