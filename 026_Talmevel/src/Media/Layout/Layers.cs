namespace Talmevel.Media.Layout
{
    /// <summary>
    /// ScaleToFitScreen only acts on Right and Center. Left keeps an offset of 0.
    /// </summary>
    public enum HorizontalAlign
    {
        Left = 1,
        Center = 2,
        Right = 3,
    }

    public enum VerticalAlign
    {
        Up = 1,
        Center = 2,
        Down = 3,
        // The name the composition engine (027) uses.
        Bottom = Down,
    }
}
