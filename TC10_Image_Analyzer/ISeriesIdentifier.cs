namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Marks an identifier of a chart element (see ChartElementId).
    /// </summary>
    public interface ISeriesIdentifier
    {
    }
}
