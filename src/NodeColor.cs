namespace TribbleExtinction
{
    /// <summary>
    /// The resource a node gives; Node picks one with rand.Next(0, 3).
    /// </summary>
    public enum NodeColor
    {
        red,
        green,
        blue
    }
}
