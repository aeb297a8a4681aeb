/// <summary>
/// Shared area where the depth stream last saw a blob (NONE, LEFT, RIGHT or BOTH); DepthInput reads
/// it. Nothing in the project writes it, so it stays NONE.
/// </summary>
public static class DepthStreamInput
{
    public static BlopInput.BlopAreas myArea;
}
