namespace Algo.API.Drawing
{
    /// <summary>
    /// Line colours as 0xRRGGBB values.
    /// </summary>
    public enum Colors
    {
        Red = 0xFF0000,
        Blue = 0x0000FF,
    }
}
